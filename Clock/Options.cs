/*
 * Options page that lists the skin folders found under ClockSkin beside the executable and keeps
 * the chosen one under the "skin" key. Load and Save use the section named by getCaption, the same
 * "Clock" section MainForm.Init reads. isValid reports whether a skin is selected, which Save
 * needs.
 */
using IModule;
using System;
using System.IO;
using System.Windows.Forms;

namespace Clock
{
    public partial class Options : UserControl, IOptions
    {
        public Options()
        {
            InitializeComponent();
            // Read all subdirectories in the target directory.
            string target_path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "ClockSkin");
            DirectoryInfo target_dir = new DirectoryInfo(target_path);
            // Without a ClockSkin folder the list stays empty, and isValid stays false.
            if (target_dir.Exists)
            {
                DirectoryInfo[] directories = target_dir.GetDirectories();

                for (int i = 0; i < directories.Length; i++)
                {
                    DirectoryInfo di = directories[i];
                    // Only the folder's own name is listed, which is the value MainForm.Init
                    // combines into the skin path.
                    cbSkins.Items.Add(Path.GetFileName(di.FullName));
                }
            }
        }

        #region Skin 설정 관련
        public void Load(Ini.IniFile settings)
        {
            String value = settings.IniReadValue(getCaption(), "skin");
            // A stored value that matches no folder leaves the current selection unchanged.
            foreach (Object item in this.cbSkins.Items)
            {
                if (item.ToString() == value)
                {
                    this.cbSkins.SelectedItem = item;
                    break;
                }
            }
        }

        public void Save(Ini.IniFile settings)
        {
            // Needs a selection: with none, SelectedItem is null and ToString throws, which is the
            // case isValid reports.
            settings.IniWriteValue(getCaption(), "skin", cbSkins.SelectedItem.ToString());
        }
        #endregion

        #region Interface 상속
        /// <summary>
        /// 기능이름 반환
        /// </summary>
        /// <returns>기능이름</returns>
        public String getCaption()
        {
            // Also the settings section name that Load and Save use.
            return "Clock";
        }

        /// <summary>
        /// 기능분류 반환
        /// </summary>
        /// <returns>기능분류</returns>
        public String getGroupName()
        {
            return "Addon";
        }

        public bool isValid()
        {
            if (this.cbSkins.SelectedItem == null)
                return false;

            return true;
        }
        #endregion
    }
}
