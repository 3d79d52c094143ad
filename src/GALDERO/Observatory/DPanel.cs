/*
 * Panel that enables double buffering when constructed, reducing repaint flicker.
 */
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    public class DPanel : Panel
    {
        public DPanel()
        {
            DoubleBuffered = true;
        }
    }

}
