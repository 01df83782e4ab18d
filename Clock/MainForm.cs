/*
 * Draws a digital clock from a skin image and shows it as a per-pixel-alpha window that the host
 * drives through IModule. Init must run first: it starts a one-second timer, reads the skin name
 * from the "Clock" section of the settings, and loads a horizontal strip of twelve equal cells
 * (digits 0 to 9 in cells 0 to 9, then two separator cells). Each tick redraws eight glyphs into
 * the shared back bitmap and passes it to the base class through SetBitmap. Hovering the mouse
 * switches the picture to the two-digit year, month and day; leaving switches it back to the time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Clock
{
    public partial class MainForm : IModule.PerPixelAlphaForm, IModule.IModule
    {
        /// <summary>
        /// Created and started in Init; every tick calls clockTimer_Tick, which OnMouseEnter also
        /// calls directly.
        /// </summary>
        private Timer clockTimer;
        /// <summary>
        /// Frame buffer that every tick clears and redraws, then passes to SetBitmap.
        /// </summary>
        private Bitmap back;
        private Bitmap skin;
        /// <summary>
        /// Size of one skin cell, set in Init; it stays 0 by 0 when no skin loads.
        /// </summary>
        private Size numberSize;
        private Color TransColor;
        private String SelectedSkin = "White";
        /// <summary>
        /// Chooses which branch clockTimer_Tick draws: true for hh:mm:ss, false for yy/mm/dd using
        /// cell 11 as the separator.
        /// </summary>
        private bool isTime = true;
        private bool _isloaded = false;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Width grows with the cell width, e.g. 20-pixel cells give 21 * 9 = 189; the height is
        /// always 40 whatever the skin height.
        /// </summary>
        public Size getSize()
        {
            return new Size((this.numberSize.Width + 1) * 9, 40);
        }

        public String getTitle()
        {
            return "";
        }

        public String getVersion()
        {
            return "";
        }

        /// <summary>
        /// The first tick comes one interval after Start, so nothing is drawn until about a second
        /// after Init returns.
        /// </summary>
        public void Init(Ini.IniFile settings)
        {
            // Set up a timer that triggers every second
            this.clockTimer = new System.Windows.Forms.Timer();
            this.clockTimer.Interval = 1000;
            this.clockTimer.Tick += new EventHandler(clockTimer_Tick);
            this.clockTimer.Start();
            SelectedSkin = settings.IniReadValue("Clock", "skin");
            // A missing key or empty value falls back to the White skin folder.
            if (SelectedSkin == String.Empty)
                SelectedSkin = "White";
            // Path is ClockSkin/<skin>/numbers.png beside the executable; if the file is missing
            // or Bitmap throws, skin stays null and every tick returns without drawing.
            String filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "ClockSkin", SelectedSkin, "numbers.png");
            if (File.Exists(filename))
            {
                try
                {
                    skin = new Bitmap(filename);
                    // The strip is split into 12 cells, e.g. a 240 by 30 image gives 20 by 30
                    // cells.
                    numberSize = new Size(skin.Width / 12, skin.Height);
                    TransColor = skin.GetPixel(skin.Width - 1, skin.Height - 1);
                }
                catch (Exception)
                {
                }
            }
            // Eight glyphs sit at index * (width + 2), so with 20-pixel cells the last one ends at
            // 7 * 22 + 20 = 174, inside this 198-pixel buffer.
            back = new Bitmap((numberSize.Width + 2) * 9, 40);
            // Set even when no skin loaded, so isLoaded only reports that Init has run.
            _isloaded = true;
        }

        void clockTimer_Tick(object sender, EventArgs e)
        {
            // With no skin loaded (image missing or unreadable) there is nothing to draw.
            if (this.skin == null)
                return;
            Graphics g = Graphics.FromImage(back);
            // Clearing to transparent first keeps the previous frame's digits from showing
            // through.
            g.Clear(Color.Transparent);

            DateTime now = DateTime.Now;
            int curNum;
            int iXpos = 0;
            // Glyphs are drawn 7 pixels down inside the 40-pixel-high buffer.
            int iYpos = 7;
            int index = 0;

            if (isTime)
            {
                // Each glyph copies source cell curNum * width into slot index; e.g. 14:05:09
                // draws cells 1, 4, 10, 0, 5, 10, 0, 9.
                curNum = now.Hour / 10;
                index = 0;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Hour % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Minute / 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Minute % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Second / 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Second % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
            }
            else
            {
                // Only the last two digits of the year are shown, tens then units.
                curNum = (now.Year % 100) / 10;
                index = 0;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Year % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = 11;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Month / 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Month % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = 11;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Day / 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
                curNum = now.Day % 10;
                index++;
                g.DrawImage(this.skin, new Rectangle(iXpos + index * (numberSize.Width + 2), iYpos, numberSize.Width, numberSize.Height), new Rectangle(curNum * numberSize.Width, 0, numberSize.Width, numberSize.Height), GraphicsUnit.Pixel);
            }
            g.Dispose();
            // Hands the finished frame to the base class's SetBitmap once the Graphics object is
            // released.
            base.SetBitmap(this.back);
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IModule reference.
        /// </summary>
        bool IModule.IModule.isLoaded
        {
            get { return _isloaded; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // isTime is cleared first, so this redraw shows the date at once.
            this.isTime = false;
            this.clockTimer_Tick(null, new EventArgs());
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // No redraw here, so the date stays on screen until the next tick, at most one second
            // later.
            this.isTime = true;
        }
    }
}
