// Stand-in for the Chromium engine's browser types (stubs/CefSharp): the browser, its frame and host,
// the load events and the objects bound for the page. It renders nothing and runs no JavaScript.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.ModelBinding;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
        IDownloadHandler DownloadHandler { get; set; }
        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        void Reload();
        IBrowserHost GetHost();
    }

    public interface IFrame
    {
        bool IsMain { get; }
        void LoadUrl(string url);
        /// <summary>
        /// There is no script engine here: the script is written to standard output, marked as not run.
        /// </summary>
        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
        Task<string> GetSourceAsync();
    }

    public interface IBrowserHost
    {
        void ClearStorage(DataStorageType dataStorageTypes, IClearStorageCallback callback);
        /// <summary>
        /// Opens a plain window with the page source, the stand-in for DevTools.
        /// </summary>
        void ShowDevTools();
        void CloseDevTools();
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }
        public CefState UniversalAccessFromFileUrls { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder
        {
            get { return new BindingOptions(); }
        }

        /// <summary>
        /// Null binds the page's values by the default rules.
        /// </summary>
        public IBinder Binder { get; set; }
    }

    /// <summary>
    /// The objects the page can call, by name. No page script runs here: the page side is played by taking
    /// an object by name and calling it.
    /// </summary>
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        private readonly HashSet<string> asyncNames = new HashSet<string>();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            objects[name] = objectToBind;
            if (isAsync)
            {
                asyncNames.Add(name);
            }
            else
            {
                asyncNames.Remove(name);
            }
        }

        public bool IsBound(string name)
        {
            return objects.ContainsKey(name);
        }

        /// <summary>
        /// The page calls an async object's methods through promises, a sync one's directly.
        /// </summary>
        public bool IsAsync(string name)
        {
            return asyncNames.Contains(name);
        }

        public object GetBoundObject(string name)
        {
            object bound;
            return objects.TryGetValue(name, out bound) ? bound : null;
        }
    }

    public class LoadUrlAsyncResponse
    {
        public LoadUrlAsyncResponse(CefErrorCode errorCode, int httpStatusCode)
        {
            ErrorCode = errorCode;
            HttpStatusCode = httpStatusCode;
        }

        public CefErrorCode ErrorCode { get; private set; }
        public int HttpStatusCode { get; private set; }

        public bool Success
        {
            get { return ErrorCode == CefErrorCode.None && HttpStatusCode == 200; }
        }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IBrowser browser, IFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser;
            Frame = frame;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public IBrowser Browser { get; private set; }
        public IFrame Frame { get; private set; }
        public CefErrorCode ErrorCode { get; private set; }
        public string ErrorText { get; private set; }
        public string FailedUrl { get; private set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame, string url, int httpStatusCode)
        {
            Frame = frame;
            Url = url;
            HttpStatusCode = httpStatusCode;
        }

        public IFrame Frame { get; private set; }
        public string Url { get; private set; }
        public int HttpStatusCode { get; private set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool canGoBack, bool canGoForward, bool isLoading)
        {
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
            IsLoading = isLoading;
        }

        public bool CanGoBack { get; private set; }
        public bool CanGoForward { get; private set; }
        public bool IsLoading { get; private set; }

        public bool CanReload
        {
            get { return !IsLoading; }
        }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(LogSeverity level, string message, string source, int line)
        {
            Level = level;
            Message = message;
            Source = source;
            Line = line;
        }

        public LogSeverity Level { get; private set; }
        public string Message { get; private set; }
        public string Source { get; private set; }
        public int Line { get; private set; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public StatusMessageEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }
}

namespace CefSharp.ModelBinding
{
    /// <summary>
    /// Turns a value that the page passes into the type that a bound method takes.
    /// </summary>
    public interface IBinder
    {
        object Bind(object value, Type targetType);
    }
}
