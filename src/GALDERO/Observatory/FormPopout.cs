/*
 * Hosts content in a pop-out window that fades in and out and can hide its caption. Initialise
 * creates a Panel that fills the client area, and ResizePopupPanel resizes it whenever the caption
 * is toggled. SetVisibility, FadeIn and FadeOut reset a shared step counter and restart a 20 ms
 * timer. Its ticks run on the form's thread through SynchronizingObject and ramp Opacity toward or
 * away from the target over 15 steps. AddMenuOption inserts entries into the window's system menu
 * and stores a callback under each new id, which WndProc runs when the matching WM_SYSCOMMAND
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    public class FormPopout : Form
    {
        /// <summary>
        /// Number of ticks in one fade, so at 20 ms per tick a full fade lasts about 300 ms.
        /// </summary>
        const float FadeTimerCnt = 15;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;
        private const int HTTRANSPARENT = -1;
        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCHITTEST = 0x0084;
        public bool ShowTitleBar { get; set; }
        string titlebartext { get; set; }
        /// <summary>
        /// Given as a percentage and divided by 100 wherever it is applied to Opacity.
        /// </summary>
        private float targetOpacity;
        private int timercnt;
        private System.Timers.Timer timer;
        /// <summary>
        /// True while fading in, false while fading out, and null when no fade is running.
        /// </summary>
        private bool? fadein;


        private bool onTop;

        public bool OnTop
        {
            get => onTop; set
            {
                onTop = value;
                this.TopMost = OnTop;
            }
        }

        public Panel Panel { get; set; }
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);

        public FormPopout(string title, int opacity)
        {
            // Must run first, because ResizePopupPanel below and any AddMenuOption call use Panel
            // and funcs.
            Initialise();
            OnTop = false;
            ShowTitleBar = true;
            titlebartext = title;
            Text = title;
            targetOpacity = opacity;
            timer = new System.Timers.Timer();
            timer.AutoReset = true;
            timer.Interval = 20;
            timer.Elapsed += Timer_Elapsed;
            // Raises Elapsed on this form's thread, so the Invoke branches in SetVisible and
            // SetOpacity normally take the direct path.
            timer.SynchronizingObject = this;
            timer.Stop();
            Opacity = opacity / 100.0;
            this.DoubleBuffered = true;
            ResizePopupPanel();
        }
        private void SetVisible(bool val)
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(delegate () { this.Visible = val; }));
            else
                this.Visible = val;
        }

        private void SetOpacity(double val)
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(() => { Opacity = val; }));
            else
                Opacity = val;
        }

        /// <summary>
        /// Example with targetOpacity 80: when fading in, tick 3 gives 3*80/15/100 = 0.16 and tick
        /// 15 reaches 0.8. When fading out, tick 3 gives (80-16)/100 = 0.64 and tick 15 reaches 0,
        /// after which the form is hidden and the timer stops.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timercnt++;
            if (fadein == true)
                SetOpacity(timercnt * targetOpacity / FadeTimerCnt / 100d);
            else
                SetOpacity((targetOpacity - timercnt * targetOpacity / FadeTimerCnt) / 100d);
            if (timercnt < FadeTimerCnt)
                return;

            if (fadein != true)
                SetVisible(false);
            fadein = null;
            timer.Stop();
        }

        public void SetVisibility(bool vis)
        {
            // Returns early only when the form already has the requested visibility and no fade is
            // running, so a fade in progress can be reversed midway.
            if (vis == Visible && fadein == null)
                return;

            if (vis)
                FadeIn();
            else
                FadeOut();
        }

        public void FadeIn()
        {
            // Opacity is zeroed before the form is shown so it does not appear briefly at full
            // opacity.
            SetOpacity(0);
            timercnt = 0;
            fadein = true;
            SetVisible(true);
            this.Show();
            timer.Stop();
            timer.Start();
        }

        public void FadeOut()
        {
            // Resetting the counter means a fade-out always starts from the full target opacity,
            // even if an interrupted fade-in had not reached it.
            timer.Stop();
            timercnt = 0;
            fadein = false;
            timer.Start();
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_NCCALCSIZE && msg.WParam.ToInt32() == 1 && !ShowTitleBar)
            {
                msg.Result = IntPtr.Zero;
            }
            else
            {
                // Runs the callback registered by AddMenuOption for this command id; the message
                // still goes on to base.WndProc afterwards.
                if (msg.Msg == WM_SYSCOMMAND)
                {
                    int menuId = msg.WParam.ToInt32();
                    if (funcs.ContainsKey(menuId))
                    {
                        funcs[menuId]();
                    }
                }
            }
            base.WndProc(ref msg);
            // Reporting client-area hits as caption hits lets the user drag the window from
            // anywhere inside it, which keeps it movable when the title bar is hidden.
            if (msg.Msg == WM_NCHITTEST && (int)msg.Result == HTCLIENT)
                msg.Result = (IntPtr)HTCAPTION;
        }
        public const int WM_SYSCOMMAND = 0x0112;
        public const int MY_BYPOSITION = 0x400;

        /// <summary>
        /// Next command id for a custom system-menu item; AddMenuOption uses it as the funcs key
        /// and then increments it.
        /// </summary>
        public int MenuCounter = 1000;


        /// <summary>
        /// Position in the system menu where the next item is inserted; it is incremented so items
        /// keep the order in which they were added.
        /// </summary>
        public int MenuPosition = 5;
        private const int HT_CAPTION = 0x2;
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private Dictionary<int, Func<bool>> funcs;

        public bool ToggleOnTop()
        {
            OnTop = !OnTop;
            return true;
        }

        public bool ToggleTitle()
        {
            ShowTitleBar = !ShowTitleBar;
            // The outer size is captured before the Text change and reapplied afterwards, then the
            // panel is resized for the new caption state.
            var height = Height;
            var width = Width;

            if (!ShowTitleBar)
            {
                Text = "";
            }
            else
            {
                Text = titlebartext;
            }
            Height = height;
            Width = width;

            ResizePopupPanel();
            return true;
        }

        public void Initialise()
        {
            Panel = new Panel();
            Panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Panel.AutoScroll = true;
            Panel.BorderStyle = BorderStyle.FixedSingle;
            Panel.AutoSize = true;
            Controls.Add(Panel);
            Panel.Location = new Point(0, 0);
            Panel.Name = "panelWeb";
            funcs = new Dictionary<int, Func<bool>>();
        }


        public void AddMenuOption(string text, Func<bool> f)
        {
            // With bRevert false, GetSystemMenu returns the window's own modifiable copy of the
            // menu.
            IntPtr hMenu = GetSystemMenu(this.Handle, false);
            // WM_SYSCOMMAND
            InsertMenu(hMenu, MenuPosition, MY_BYPOSITION, MenuCounter, text);
            funcs.Add(MenuCounter, f);
            MenuCounter++;
            MenuPosition++;
        }

        public void ResizePopupPanel()
        {
            var rec = RectangleToScreen(ClientRectangle);
            Panel.Width = Width;
            // Example: with the title bar shown, a 400 px form and a 17 px scroll-bar height give
            // a 383 px panel.
            Panel.Height = Height - (ShowTitleBar ? SystemInformation.HorizontalScrollBarHeight : 0);
        }
    }
}
