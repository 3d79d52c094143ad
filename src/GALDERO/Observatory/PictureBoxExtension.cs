/*
 * Replaces a picture box's image with a box-sized bitmap covered by copies of the old image,
 * stepped by its width and height from the top-left corner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    public static class PictureBoxExtension
    {
        public static void TileImage(this PictureBox pic)
        {
            Bitmap ret = new Bitmap(pic.Width, pic.Height);
            using Graphics g = Graphics.FromImage(ret);
            for (int x = 0; x <= ret.Width; x += pic.Image.Width)
            {
                for (int y = 0; y <= ret.Height; y += pic.Image.Height)
                {
                    g.DrawImage(pic.Image, new Point(x, y));
                }
            }

            pic.Image = ret;
        }
    }
}
