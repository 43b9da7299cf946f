// Stand-in for the Windows Forms Chromium browser control (stubs/CefSharp): Chromium can't be had here.
// A plain control that loads through the stand-in engine and shows the address and title as plain text.
// Key presses go to the KeyboardHandler first; a right click builds the menu and hands it to the MenuHandler.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp.Internals;

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : Control, IWebBrowser, IWebBrowserInternal
    {
        private readonly BrowserCore core;
        private string title = "";

        public ChromiumWebBrowser()
            : this(null)
        {
        }

        public ChromiumWebBrowser(string address)
        {
            core = new BrowserCore(this);
            Address = address;
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
        }

        public string Address { get; private set; }
        public bool IsBrowserInitialized { get; private set; }
        public bool ActivateBrowserOnCreation { get; set; }
        public BrowserSettings BrowserSettings { get; set; }
        public IDisplayHandler DisplayHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IGeolocationHandler GeolocationHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }

        private readonly JavascriptObjectRepository javascriptObjectRepository = new JavascriptObjectRepository();

        public JavascriptObjectRepository JavascriptObjectRepository
        {
            get { return javascriptObjectRepository; }
        }

        public event EventHandler IsBrowserInitializedChanged;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        /// <summary>
        /// This stub never raises it, since no script runs; CefSharp raises it for the page's
        /// console output.
        /// </summary>
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler<TitleChangedEventArgs> TitleChanged;
        public event EventHandler<AddressChangedEventArgs> AddressChanged;

        /// <summary>
        /// Once the handle exists the browser counts as created, and the address, if any, loads.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitialized) return;
            IsBrowserInitialized = true;
            Task.Run(() =>
            {
                var handler = IsBrowserInitializedChanged;
                if (handler != null) handler(this, EventArgs.Empty);
                if (!string.IsNullOrEmpty(Address)) core.Navigate(Address, true);
            });
        }

        public void Load(string url)
        {
            core.Navigate(url, true);
        }

        public Task<LoadUrlAsyncResponse> LoadUrlAsync(string url)
        {
            return core.Navigate(url, true);
        }

        public IBrowser GetBrowser()
        {
            return core;
        }

        public IFrame GetMainFrame()
        {
            return core;
        }

        public void Back()
        {
            core.Back();
        }

        public void Forward()
        {
            core.Forward();
        }

        public void ShowDevTools()
        {
            core.ShowDevTools();
        }

        public void CloseDevTools()
        {
            core.CloseDevTools();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var modifiers = (e.Shift ? CefEventFlags.ShiftDown : 0) | (e.Control ? CefEventFlags.ControlDown : 0) | (e.Alt ? CefEventFlags.AltDown : 0);
            e.Handled = KeyboardHandler != null && KeyboardHandler.OnKeyEvent(this, core, (int)e.KeyCode, modifiers);
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right) return;
            var model = new MenuModel();
            model.AddItem(CefMenuCommand.Back, "Back");
            model.AddItem(CefMenuCommand.Forward, "Forward");
            model.AddItem(CefMenuCommand.Reload, "Reload");
            if (MenuHandler != null) MenuHandler.OnBeforeContextMenu(this, core, core, model);
            if (model.Count == 0) return;
            var menu = new ContextMenuStrip();
            foreach (var item in model.Items)
            {
                var command = item.Key;
                menu.Items.Add(item.Value, null, (sender, args) => RunMenuCommand(command));
            }
            menu.Show(this, e.Location);
        }

        private void RunMenuCommand(CefMenuCommand command)
        {
            if (MenuHandler != null && MenuHandler.OnContextMenuCommand(this, core, core, command)) return;
            if (command == CefMenuCommand.Back) Back();
            else if (command == CefMenuCommand.Forward) Forward();
            else if (command == CefMenuCommand.Reload) core.Reload();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // CefSharp renders the page itself; this stub only paints the current address and
            // title as wrapped text.
            TextRenderer.DrawText(e.Graphics, Address + Environment.NewLine + title, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }

        private void Repaint()
        {
            try
            {
                if (IsHandleCreated) BeginInvoke(new Action(Invalidate));
            }
            catch (InvalidOperationException)
            {
                // The handle went away meanwhile: nothing is left to paint.
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) core.Stop();
            base.Dispose(disposing);
        }

        void IWebBrowserInternal.OnLoadingStateChange(LoadingStateChangedEventArgs args)
        {
            var handler = LoadingStateChanged;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnAddressChanged(AddressChangedEventArgs args)
        {
            Address = args.Address;
            Repaint();
            var handler = AddressChanged;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnTitleChanged(TitleChangedEventArgs args)
        {
            title = args.Title;
            Repaint();
            var handler = TitleChanged;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnFrameLoadEnd(FrameLoadEndEventArgs args)
        {
            var handler = FrameLoadEnd;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnLoadError(LoadErrorEventArgs args)
        {
            var handler = LoadError;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnConsoleMessage(ConsoleMessageEventArgs args)
        {
            var handler = ConsoleMessage;
            if (handler != null) handler(this, args);
        }

        void IWebBrowserInternal.OnStatusMessage(StatusMessageEventArgs args)
        {
            var handler = StatusMessage;
            if (handler != null) handler(this, args);
        }
    }
}
