using System.Drawing;
using System.Windows.Forms;

namespace IModule
{
    /// <summary>
    /// A borderless window whose face is the bitmap last handed to SetBitmap, drawn with its alpha.
    /// </summary>
    public class PerPixelAlphaForm : Form
    {
        private Bitmap face;

        public PerPixelAlphaForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Repaints on every call, since callers hand in the same bitmap redrawn in place.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        {
            this.face = bitmap;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.face != null)
                e.Graphics.DrawImage(this.face, 0, 0, this.face.Width, this.face.Height);
        }
    }
}
