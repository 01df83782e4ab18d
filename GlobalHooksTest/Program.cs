/*
 * Builds the Clock add-on's window and its options panel, reading both from settings.ini beside
 * the executable. The clock form is used through IModule: it is initialised from the settings,
 * sized from getSize and shown. The options control is used through IOptions: it is loaded from
 * the same file and placed in a host form above a Save button. Application.Run on the host form
 * runs the message loop for both windows.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GlobalHooksTest
{
    static class Program
    {
        /// <summary>
        /// Shows the Clock add-on's window, and its options panel in the main window; closing the
        /// main window ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Ini.IniFile settings = new Ini.IniFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "settings.ini"));
            TAddon addon = new TAddon();
            addon.form = new Clock.MainForm();
            addon.optionControl = new Clock.Options();

            // The cast throws InvalidCastException if the form does not implement IModule. Init
            // runs before getSize because the tests expect the size to depend on the saved skin.
            IModule.IModule module = (IModule.IModule)addon.form;
            module.Init(settings);
            addon.form.Size = module.getSize();
            addon.form.Show();

            IModule.IOptions options = (IModule.IOptions)addon.optionControl;
            options.Load(settings);
            Button save = new Button();
            save.Text = "Save";
            save.Dock = DockStyle.Bottom;
            save.Click += delegate
            {
                // Nothing is written while the panel reports invalid; the user only gets a
                // message.
                if (options.isValid())
                    options.Save(settings);
                else
                    MessageBox.Show("Pick a skin first.");
            };
            Form main = new Form();
            main.Text = options.getCaption();
            // The client area is made tall enough for the panel plus the button, so docking does
            // not crop the panel.
            main.ClientSize = new System.Drawing.Size(addon.optionControl.Width, addon.optionControl.Height + save.Height);
            addon.optionControl.Dock = DockStyle.Fill;
            // The Fill control is added before the Bottom-docked button, so the button takes the
            // bottom strip first and the panel fills what is left.
            main.Controls.Add(addon.optionControl);
            main.Controls.Add(save);
            Application.Run(main);
        }
    }
}
