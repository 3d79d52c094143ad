/*
 * Stores a popout window's position, size, topmost state and title bar and button visibility.
 */
using System.Drawing;

namespace GALDERO.Observatory
{
    internal class PopoutSettings
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public bool IsOnTop { get; set; }
        public bool ShowTitleBar { get; set; }
        public bool HideButtons { get; set; }
    }
}
