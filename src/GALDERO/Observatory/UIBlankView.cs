/*
 * Stands in as an IUIView that only shows a centred "please wait" label on the host panel. Every
 * document, zoom, scroll and scheme method does nothing and returns a fixed value.
 */
using System.Text;

namespace GALDERO.Observatory {

    /** 
     * Simple UI view for handling other views in the webbrowser.
     *
     * This is only used for a quick inter-swap and should not be shown for anything other than a very quick moment.
     */
    internal partial class UIBlankView : IUIView {
        private System.Windows.Forms.Label label;
        public Dictionary<string, StringBuilder> PageVault;

        public UIBlankView() {
            this.label = new System.Windows.Forms.Label();
            this.label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label.TextAlign = ContentAlignment.MiddleCenter;
            this.label.Font = new Font("Microsoft Sans Serif", 20F);
            this.label.Text = "UI Switch - Please Wait";
            // The label stays hidden until SetVisible(true) is called.
            this.label.Visible = false;
            // PageVault is created but never read or written by this view.
            PageVault = new Dictionary<string, StringBuilder>();
        }

        public void SetPanel(Panel panel) {
            panel.Controls.Add(this.label);
        }

        /// <summary>
        /// The label resizes through its anchors, so no explicit size is applied.
        /// </summary>
        public void SetWidthHeight(int width, int height) {
        }

        public void ApplyZoom(int zoom) {
        }

        public void ScrollToLine(string thelineid) {
        }

        public void SetVisible(bool visible) {
            this.label.Visible = visible;
        }

        public void SetDocument(string text) {
        }

        public void AddSchemeHandler(string scheme, Func<Uri, bool> handler) {
        }

        public bool HideObjectByID(string id) {
            return false;
        }

        public string GetElementByIdGetAttribute(string id, string attr) {
            return null;
        }

        public bool SetElementContent(string id, string content) {
            // Returns true even though nothing is written, unlike HideObjectByID, which returns
            // false.
            return true;
        }
    }
}
