using System;
using System.Drawing;

namespace IModule
{
    /// <summary>
    /// An add-on's on-screen part, as the host program starts it.
    /// </summary>
    public interface IModule
    {
        Size getSize();
        String getTitle();
        String getVersion();
        void Init(Ini.IniFile settings);
        bool isLoaded { get; }
    }

    /// <summary>
    /// An add-on's settings panel, as the host program loads and saves it.
    /// </summary>
    public interface IOptions
    {
        void Load(Ini.IniFile settings);
        void Save(Ini.IniFile settings);
        String getCaption();
        String getGroupName();
        bool isValid();
    }
}
