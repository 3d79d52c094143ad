using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace GALDERO.Observatory {
    /** Observatory Web Browser Class, handle and callbacks
     */
    public partial class PluginWebBrowser : WebBrowser, IUIView {
        private Logger logger;

        public Dictionary<string, Func<Uri, bool>> SchemeHandler;
        public Dictionary<string, StringBuilder> PageVault;

        public PluginWebBrowser(Logger logger) {
            this.logger = logger;

            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Dock = DockStyle.Fill;
            AllowWebBrowserDrop = false;
            Location = new Point(14, 0);
            ScrollBarsEnabled = false;

            SchemeHandler = new Dictionary<string, Func<Uri, bool>>();
            this.SchemeHandler.Add("https", this.HandleHTTPSUri);

            this.Navigating += new WebBrowserNavigatingEventHandler(PluginWebBrowser_Navigating);

            IsWebBrowserContextMenuEnabled = false;

            this.PreviewKeyDown += new PreviewKeyDownEventHandler(wb_PreviewKeyDown);
            this.NewWindow += new CancelEventHandler(WebBrowser_NewWindow);
            this.DocumentText = "<html><body></body></html>";

            // Reduce flicker when painting
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Initialise the pagevault
            PageVault = new Dictionary<string, StringBuilder>();
            this.DoubleBuffered = true;
        }

        public void SetPanel(Panel panel) {
            panel.Controls.Add(this);
        }

        public void SetWidthHeight(int width, int height) {
            this.Width = width;
            this.Height = height;
        }

        public void SetVisible(bool visible) {
            this.Visible = visible;
        }

        public void ScrollToLine(string thelineid) {
            if (Document != null && !thelineid.EndsWith("E1")) {
                try {
                    if (Document.GetElementById(thelineid) != null) {
                        Document.GetElementById(thelineid).ScrollIntoView(true);
                    }
                    else {
                        logger.WriteLog("Scrolling to" + " " + thelineid + " ...", LogLevel.Verbose);
                    }
                }
                catch (Exception ex) {
                    logger.WriteLog("Trying to scroll to" + " " + thelineid);
                    logger.WriteException("WebBrowser - Only TJ", ex);
                }
            }
        }

        /**
         * This is the method that handles windows messages at the level of the underlying Window Handle
         * Custom behaviour and filtering can be added here.
         */
        protected override void WndProc(ref Message m) {
            // Get the message ID - refer to the Windows Message API for Windows message definitions
            // https://msdn.microsoft.com/en-gb/library/windows/desktop/dd145064(v=vs.85).aspx
            switch (m.Msg) {
                // 20=WM_ERASEBKGND, skip erasing the background to avoid flicker
                case 20:
                    return;
            }

            // Pass the message to the webbrowser to handle.
            base.WndProc(ref m);
        }

        /**
         * Handle new windows in the control.
         */
        private void WebBrowser_NewWindow(object sender, CancelEventArgs e) {
            e.Cancel = true;
        }

        /**
         * Handle narrow scroll issue with the F5 key
         */
        private void wb_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.F5) {
                WebBrowserShortcutsEnabled = false;
            }
        }

        private void PluginWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e) {
            string scheme = null;
            try {
                scheme = e.Url.Scheme.ToLower();
            }
            catch { }

            if (scheme != null) {
                if (SchemeHandler.ContainsKey(scheme)) {
                    e.Cancel = SchemeHandler[scheme].Invoke(e.Url);
                }
            }
        }

        /**
         * Set the display-scaling level in the webbrowser.
         *
         * Webbrowser (as COM object) must be wrapped to send commands.
         */
        public void ApplyZoom(int zoom) {
            SHDocVw.InternetExplorer objIE = this.ActiveXInstance as SHDocVw.InternetExplorer;
            SHDocVw.OLECMDID param = SHDocVw.OLECMDID.OLECMDID_OPTICAL_ZOOM;
            SHDocVw.OLECMDEXECOPT cmdexecopt = SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT;
            object pvaIn = zoom;
            object pvaOut = IntPtr.Zero;
            objIE.ExecWB(param, cmdexecopt, ref pvaIn, ref pvaOut);
        }

        /**
         * Handler for HTTPS URIs that navigate away from the plugin
         */
        public bool HandleHTTPSUri(Uri uri) {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = uri.ToString();
            psi.UseShellExecute = true;
            Process.Start(psi);
            return true;
        }

        /**
         * Add a new URI scheme handler to the webbrowser if a new protocol is involved
         */
        public void AddSchemeHandler(string scheme, Func<Uri, bool> handler) {
            SchemeHandler.Add(scheme, handler);
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct RECT {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int left, int top, int width, int height) {
                this.Left = left;
                this.Top = top;
                this.Right = width;
                this.Bottom = height;
            }
        }

        // Delegate used to fetch the document from the UI thread
        private delegate HtmlDocument DlgGetDocumentFunc();


        public HtmlDocument GetDocument() {
            // Force Document to be invoked from the UI thread
            if (InvokeRequired)
                return (HtmlDocument)Invoke(new DlgGetDocumentFunc(GetDocument));

            return Document;
        }

        /**
         * Add the provided string to the element with the ID
         */
        public bool SetElementContent(string id, string content) {
            bool result = false;
            try {
                HtmlElement element = Document.GetElementById(id);
                element.InnerHtml = content;

                result = true;
            }
            catch {
                result = false;
            }
            return result;
        }

        /**
         * Hide object by ID
         */

        public bool HideObjectByID(string id) {
            bool result = false;
            try {
                // find the element
                HtmlElement element = Document.GetElementById(id);
                if (element != null) {
                    element.Style = "display: none";
                    // set the result to true so we know it has been changed
                    result = true;
                }
            }
            catch (Exception) {
            }

            return result;
        }

        /**
         * Gets the attribute of an element
         */
        public string GetElementByIdGetAttribute(string id, string attr) {
            return Document.GetElementById(id).GetAttribute(attr).ToLower();
        }




        public void MyDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {

        }

        public void SetDocument(string text) {
            // set the document text
            DocumentText = text;

            // stop the focus from highlighting UI elements in the webbrowser
            this.TabStop = true;
            this.Focus();
            // disable that
            this.TabStop = false;
        }


        /**
         * Get bodies by tag and class
         */
        public List<HtmlElement> getElementsByTagAndClassName(string tag = "", string className = "") {
            List<HtmlElement> matches = new List<HtmlElement>();

            bool tagDefined = !String.IsNullOrEmpty(tag);
            bool classNameDefined = !String.IsNullOrEmpty(className);

            // Nothing to search for
            if (!tagDefined && !classNameDefined) {
                return matches;
            }

            HtmlElementCollection elements = (tagDefined)
                ? Document.GetElementsByTagName(tag)
                : Document.All;

            if (!classNameDefined) {
                // Only the tag is defined so add all of them
                matches.AddRange(elements.Cast<HtmlElement>());
                return matches;
            }

            for (int i = 0; i < elements.Count; i++) {
                if (elements[i].GetAttribute("className") == className) {
                    matches.Add(elements[i]);
                }
            }

            return matches;
        }

        public static void SuspendDrawing(Control parent) {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(Control parent) {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            parent.Refresh();
        }

        [DllImport("urlmon.dll")]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        static extern int CoInternetSetFeatureEnabled(
            int FeatureEntry,
            [MarshalAs(UnmanagedType.U4)] int dwFlags,
            bool fEnable);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        const int SET_FEATURE_ON_PROCESS = 0x00000002;
        const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int WM_SETREDRAW = 11;

        public static void DisableClickSounds() {
            CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
        }

        [ComImport]
        [Guid("0000010D-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface IViewObject {
            void Draw(
            uint dwAspect,
            int lindex,
            IntPtr pvAspect,
            [In] IntPtr ptd,
            IntPtr hdcTargetDev,
            IntPtr hdcDraw,
            ref RECT lprcBounds,
            [In] IntPtr lprcWBounds,
            IntPtr pfnContinue,
            uint dwContinue);
        }
    }
}
