/*
 * Searches a control tree depth-first for the first descendant whose Name matches exactly,
 * checking each child before descending into it, and returns null when nothing matches; the root
 * itself is never compared.
 */
using System;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    public static class ExtensionMethods
    {
        public static Control FindControl(this Control root, string name)
        {
            foreach (Control ctrl in root.Controls)
            {
                if (ctrl.Name == name)
                {
                    return ctrl;
                }
                // A match deeper inside an earlier child wins over a later sibling with the
                // same name.
                Control found = FindControl(ctrl, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
