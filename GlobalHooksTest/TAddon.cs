/*
 * Pairs a PerPixelAlphaForm with a UserControl in two public fields; with no methods, callers set
 * and read both directly.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.SQLite;

namespace GlobalHooksTest
{
	//-------------------------------------------------------------------------------------------
	//class - TAddon.
	//-------------------------------------------------------------------------------------------
	public class TAddon
	{
		/*
			class members:
		*/
		public IModule.PerPixelAlphaForm form;
		/// <summary>
		/// Stays null until a caller assigns it, since nothing in the class sets it.
		/// </summary>
		public UserControl optionControl;
	}
}
