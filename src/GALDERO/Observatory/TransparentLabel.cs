/*
 * Paints a label that looks see-through: it copies the overlapping sibling controls behind it into
 * a bitmap, draws that under its text, then washes a tint whose alpha is Opacity over the client
 * area. Setting Opacity or TransparentBackColor repaints the label, and BackColor is pinned to
 * Transparent.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    // Transparent label that works with the Opacity property
    public class TransparentLabel : Label
    {
        private int opacity;
        public Color transparentBackColor;

        public TransparentLabel()
        {
            transparentBackColor = Color.Blue;
            opacity = 50;
            base.BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
            {
                using (Bitmap bmp = new Bitmap(Parent.Width, Parent.Height))
                {
                    // A higher child index means further back in the z-order, so this picks the
                    // overlapping siblings behind the label and draws the backmost first so nearer
                    // ones cover it.
                    Parent.Controls.Cast<Control>()
                       .Where(c => Parent.Controls.GetChildIndex(c) > Parent.Controls.GetChildIndex(this))
                       .Where(c => c.Bounds.IntersectsWith(Bounds))
                       .OrderByDescending(c => Parent.Controls.GetChildIndex(c))
                       .ToList()
                       .ForEach(c =>
                       {
                           c.DrawToBitmap(bmp, c.Bounds);
                       });
                    // The bitmap uses parent coordinates, so shifting it by -Left and -Top lines
                    // it up with the label's own origin.
                    e.Graphics.DrawImage(bmp, -Left, -Top);

                    using (var solidBackColor = new SolidBrush(Color.FromArgb(Opacity, TransparentBackColor)))
                    {
                        e.Graphics.FillRectangle(solidBackColor, ClientRectangle);
                    }
                    e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                    TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, Color.Transparent);
                }
            }
        }

        public int Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                // Values outside 0 to 255 are ignored but still cause a repaint; 0 leaves no tint
                // and 255 gives a solid one.
                if (value >= 0 && value <= 255)
                    opacity = value;

                Invalidate();
            }
        }

        //custom back color to control the blending
        public Color TransparentBackColor
        {
            get
            {
                return transparentBackColor;
            }
            set
            {
                transparentBackColor = value;
                Invalidate();
            }
        }

        public override Color BackColor
        {
            get
            {
                return Color.Transparent;
            }
            set
            {
                // Any assigned color is replaced, so the base control never fills its own
                // background.
                base.BackColor = Color.Transparent;
            }
        }
    }
}
