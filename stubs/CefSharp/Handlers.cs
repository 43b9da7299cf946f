// Stand-in for the Chromium engine's handler interfaces and enums (stubs/CefSharp): only the members
// that the project's handlers use. The engine side calls them; here a test or a run can call them too.
using System.Collections.Generic;

namespace CefSharp
{
    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public enum LogSeverity
    {
        Default,
        Verbose,
        Info,
        Warning,
        Error,
        Fatal
    }

    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        FileNotFound = -6,
        ConnectionRefused = -102,
        NameNotResolved = -105
    }

    [System.Flags]
    public enum CefEventFlags
    {
        None = 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3
    }

    public enum CefJsDialogType
    {
        Alert,
        Confirm,
        Prompt
    }

    public enum CefMenuCommand
    {
        Back = 100,
        Forward = 101,
        Reload = 102,
        /// <summary>
        /// The first id free for a handler's own items.
        /// </summary>
        CustomFirst = 26500
    }

    public interface IDisplayHandler
    {
        /// <summary>
        /// The page entered (true) or left (false) fullscreen.
        /// </summary>
        void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen);
    }

    public interface ILifeSpanHandler
    {
        /// <summary>
        /// Before the page opens a popup; true stops the engine's own popup window.
        /// </summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl);
    }

    public interface IKeyboardHandler
    {
        /// <summary>
        /// A key pressed in the browser, before the page sees it; true when the handler took it.
        /// </summary>
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, int windowsKeyCode, CefEventFlags modifiers);
    }

    public interface IMenuModel
    {
        int Count { get; }
        void Clear();
        void AddItem(CefMenuCommand commandId, string label);
    }

    public interface IContextMenuHandler
    {
        /// <summary>
        /// Before the right-click menu shows; what is left in the model is shown, nothing when it is empty.
        /// </summary>
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model);

        /// <summary>
        /// An item was chosen; true when the handler ran it, else the engine runs its own command.
        /// </summary>
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, CefMenuCommand commandId);
    }

    public interface IJsDialogCallback
    {
        void Continue(bool success, string userInput);
    }

    public interface IJsDialogHandler
    {
        /// <summary>
        /// The page opens alert, confirm or prompt; true when the handler answers through the callback.
        /// </summary>
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback);
    }

    public interface IGeolocationCallback
    {
        void Continue(bool allow);
    }

    public interface IGeolocationHandler
    {
        /// <summary>
        /// The page at requestingUrl asks for the location; true when the handler answers through the callback.
        /// </summary>
        bool OnRequestGeolocationPermission(IWebBrowser chromiumWebBrowser, IBrowser browser, string requestingUrl, IGeolocationCallback callback);
    }

    public interface IRenderProcessMessageHandler
    {
        void OnContextCreated(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        void OnContextReleased(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        void OnFocusedNodeChanged(IWebBrowser browserControl, IBrowser browser, IFrame frame, IDomNode node);
    }

    public interface IDomNode
    {
    }

    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
    }

    public interface IBeforeDownloadCallback
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    /// <summary>
    /// The right-click menu's items, in order.
    /// </summary>
    public class MenuModel : IMenuModel
    {
        internal readonly List<KeyValuePair<CefMenuCommand, string>> Items = new List<KeyValuePair<CefMenuCommand, string>>();

        public int Count
        {
            get { return Items.Count; }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void AddItem(CefMenuCommand commandId, string label)
        {
            Items.Add(new KeyValuePair<CefMenuCommand, string>(commandId, label));
        }
    }
}
