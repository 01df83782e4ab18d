/*
 * Drives Clock.MainForm and Clock.Options through the IModule interfaces, as the host program
 * does, against a generated skin. Each test gets a fresh instance. The constructor writes a
 * twelve-cell strip to ClockSkin/TestSkin/numbers.png and a temporary ini that selects TestSkin,
 * and Dispose deletes both. Results are checked by rendering the form and sampling one pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the Clock add-on's classes as the host program joins them, with a skin strip of
    /// twelve 10-pixel cells of distinct colours written beside the runner.
    /// </summary>
    public class ClockTests : IDisposable
    {
        /// <summary>
        /// Expected form widths and the sampled x position are both computed from this.
        /// </summary>
        private const int CellWidth = 10;
        /// <summary>
        /// Every instance uses the same directory, which is why test parallelization is turned off
        /// for the assembly.
        /// </summary>
        private readonly String skinDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ClockSkin", "TestSkin");
        /// <summary>
        /// A new GUID name gives each test its own settings file.
        /// </summary>
        private readonly String path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        private readonly Ini.IniFile settings;

        /// <summary>
        /// Lets a test move the pointer over the clock.
        /// </summary>
        private class HoveredClock : Clock.MainForm
        {
            /// <summary>
            /// Calls the protected OnMouseEnter directly, so no real pointer is needed.
            /// </summary>
            public void enter()
            {
                OnMouseEnter(EventArgs.Empty);
            }
        }

        public ClockTests()
        {
            Directory.CreateDirectory(skinDir);
            using (Bitmap strip = new Bitmap(CellWidth * 12, 26))
            using (Graphics g = Graphics.FromImage(strip))
            {
                // The strip is 120 by 26 pixels, and cell i covers x from 10i to 10i+9.
                for (int i = 0; i < 12; i++)
                {
                    using (Brush brush = new SolidBrush(cellColor(i)))
                        g.FillRectangle(brush, i * CellWidth, 0, CellWidth, 26);
                }
                strip.Save(Path.Combine(skinDir, "numbers.png"), ImageFormat.Png);
            }
            settings = new Ini.IniFile(path);
            // Written before any form is built, so Init finds TestSkin.
            settings.IniWriteValue("Clock", "skin", "TestSkin");
        }

        public void Dispose()
        {
            Directory.Delete(skinDir, true);
            File.Delete(path);
        }

        private static Color cellColor(int cell)
        {
            // Cell 10 is (200, 55, 100) and cell 11 is (220, 35, 100). Red rises and green falls
            // with the cell index, staying within 0..255 for all twelve cells, so every cell has
            // its own colour.
            return Color.FromArgb(255, 20 * cell, 255 - 20 * cell, 100);
        }

        /// <summary>
        /// The colour in the middle of the third slot of the face the clock window paints.
        /// </summary>
        private static Color thirdSlot(Form form)
        {
            // DrawToBitmap renders the form even when it was never shown.
            using (Bitmap face = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(face, new Rectangle(0, 0, form.Width, form.Height));
                // This assumes slots are CellWidth+2 apart and start 7 pixels down, giving the
                // point x = 2*12+5 = 29, y = 20.
                return face.GetPixel(2 * (CellWidth + 2) + CellWidth / 2, 7 + 13);
            }
        }

        /// <summary>
        /// Follows the same order as Program.Main: Init first, then size from getSize.
        /// </summary>
        private static Clock.MainForm start(Clock.MainForm form, Ini.IniFile settings)
        {
            IModule.IModule module = form;
            module.Init(settings);
            form.Size = module.getSize();
            return form;
        }

        [Fact]
        public void ClockFaceShowsTheTimeFromTheSavedSkin()
        {
            using (Clock.MainForm form = start(new Clock.MainForm(), settings))
            {
                // With TestSkin the expected size is 11*9 = 99 wide and 40 high.
                Assert.Equal(new Size((CellWidth + 1) * 9, 40), ((IModule.IModule)form).getSize());
                // Pumps messages for up to three seconds, so pending timer and paint work can run
                // before the final assert.
                DateTime until = DateTime.Now.AddSeconds(3);
                while (thirdSlot(form).ToArgb() != cellColor(10).ToArgb() && DateTime.Now < until)
                    Application.DoEvents();
                Assert.Equal(cellColor(10).ToArgb(), thirdSlot(form).ToArgb());
            }
        }

        [Fact]
        public void HoverShowsTheDateAtOnce()
        {
            using (HoveredClock form = new HoveredClock())
            {
                start(form, settings);
                form.enter();
                // Asserted without pumping messages, so the hover must redraw the face right away.
                Assert.Equal(cellColor(11).ToArgb(), thirdSlot(form).ToArgb());
            }
        }

        [Fact]
        public void ASavedSkinWithoutItsStripDrawsNothing()
        {
            // Passes as long as building and hovering raise no exception with the strip gone.
            File.Delete(Path.Combine(skinDir, "numbers.png"));
            using (HoveredClock form = new HoveredClock())
            {
                start(form, settings);
                form.enter();
            }
        }

        [Fact]
        public void OptionsListSkinsAndSaveOnlyASelectedOne()
        {
            Clock.Options options = new Clock.Options();
            // Single throws unless the panel holds exactly one ComboBox.
            ComboBox skins = options.Controls.OfType<ComboBox>().Single();
            Assert.Contains("White", skins.Items.Cast<Object>());
            Assert.Contains("TestSkin", skins.Items.Cast<Object>());
            Assert.False(options.isValid());

            skins.SelectedItem = "White";
            Assert.True(options.isValid());
            options.Save(settings);
            Clock.Options reloaded = new Clock.Options();
            reloaded.Load(settings);
            Assert.Equal("White", reloaded.Controls.OfType<ComboBox>().Single().SelectedItem);
            // White gives 21*9 = 189 against TestSkin's 99, which shows the saved skin drives the
            // size.
            Assert.Equal(new Size(21 * 9, 40), start(new Clock.MainForm(), settings).getSize());
        }
    }
}
