// Stand-in for the Chromium engine's page loading (stubs/CefSharp): Chromium can't be had here.
// http/https go through HttpWebRequest with the shared cookie store, file: comes from disk. The events are
// raised off the UI thread, as the engine raises them. It renders nothing and runs no JavaScript.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp.Internals
{
    /// <summary>
    /// What the engine calls to raise a browser's events; public, so a test or a run can raise them as
    /// the engine would.
    /// </summary>
    public interface IWebBrowserInternal
    {
        void OnLoadingStateChange(LoadingStateChangedEventArgs args);
        void OnAddressChanged(AddressChangedEventArgs args);
        void OnTitleChanged(TitleChangedEventArgs args);
        void OnFrameLoadEnd(FrameLoadEndEventArgs args);
        void OnLoadError(LoadErrorEventArgs args);
        void OnConsoleMessage(ConsoleMessageEventArgs args);
        void OnStatusMessage(StatusMessageEventArgs args);
    }

    /// <summary>
    /// The engine's render client; only its pointer is stored.
    /// </summary>
    public struct RenderClientAdapter
    {
    }

    /// <summary>
    /// One browser with its main frame and host.
    /// </summary>
    internal sealed class BrowserCore : IBrowser, IFrame, IBrowserHost
    {
        private const string CurrentFolderPrefix = "file:///./";

        /// <summary>
        /// The engine raises every browser's events from one thread, one after another.
        /// </summary>
        private static readonly object EngineThread = new object();

        private readonly IWebBrowser owner;
        private readonly object sync = new object();
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private int navigation;
        private bool stopped;
        private string source = "";
        private Form devTools;

        internal BrowserCore(IWebBrowser owner)
        {
            this.owner = owner;
        }

        internal string Address { get; private set; }

        private IWebBrowserInternal Events
        {
            get { return (IWebBrowserInternal)owner; }
        }

        private bool CanGoBack
        {
            get { return historyIndex > 0; }
        }

        private bool CanGoForward
        {
            get { return historyIndex < history.Count - 1; }
        }

        /// <summary>
        /// Loads the address off the UI thread. A newer navigation silences an older one.
        /// </summary>
        internal Task<LoadUrlAsyncResponse> Navigate(string url, bool addToHistory)
        {
            int id;
            lock (sync)
            {
                if (stopped) throw new ObjectDisposedException("ChromiumWebBrowser");
                id = ++navigation;
            }
            return Task.Run(() => Load(id, url, addToHistory));
        }

        internal void Stop()
        {
            lock (sync)
            {
                stopped = true;
                navigation++;
            }
            CloseDevTools();
        }

        internal void Back()
        {
            GoTo(-1);
        }

        internal void Forward()
        {
            GoTo(1);
        }

        private void GoTo(int step)
        {
            string url;
            lock (sync)
            {
                var index = historyIndex + step;
                if (index < 0 || index >= history.Count) return;
                historyIndex = index;
                url = history[index];
            }
            Navigate(url, false);
        }

        private bool IsCurrent(int id)
        {
            lock (sync) return id == navigation;
        }

        /// <summary>
        /// Raises an event of the navigation while it is the current one.
        /// </summary>
        private void Raise(int id, Action raise)
        {
            lock (EngineThread)
            {
                if (IsCurrent(id)) raise();
            }
        }

        private LoadUrlAsyncResponse Load(int id, string url, bool addToHistory)
        {
            if (url.IndexOf(':') < 0) url = "http://" + url;
            Raise(id, () => Events.OnLoadingStateChange(new LoadingStateChangedEventArgs(CanGoBack, CanGoForward, true)));
            var page = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? ReadFile(url) : Fetch(url);
            var response = new LoadUrlAsyncResponse(page.Error, page.Status);
            if (!IsCurrent(id)) return response;
            if (page.Disposition != null)
            {
                Download(page);
            }
            else
            {
                lock (sync)
                {
                    Address = page.Url;
                    source = page.Text ?? "";
                    if (addToHistory && (historyIndex < 0 || history[historyIndex] != page.Url))
                    {
                        history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
                        history.Add(page.Url);
                        historyIndex = history.Count - 1;
                    }
                }
                var title = Regex.Match(source, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Raise(id, () => Events.OnAddressChanged(new AddressChangedEventArgs(page.Url)));
                Raise(id, () => Events.OnTitleChanged(new TitleChangedEventArgs(title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : page.Url)));
                if (page.Error == CefErrorCode.None)
                    Raise(id, () => Events.OnFrameLoadEnd(new FrameLoadEndEventArgs(this, page.Url, page.Status)));
                else
                    Raise(id, () => Events.OnLoadError(new LoadErrorEventArgs(this, this, page.Error, page.ErrorText, page.Url)));
            }
            Raise(id, () => Events.OnLoadingStateChange(new LoadingStateChangedEventArgs(CanGoBack, CanGoForward, false)));
            return response;
        }

        private static Page ReadFile(string url)
        {
            var path = url.StartsWith(CurrentFolderPrefix, StringComparison.OrdinalIgnoreCase)
                ? Path.Combine(Environment.CurrentDirectory, Uri.UnescapeDataString(url.Substring(CurrentFolderPrefix.Length)))
                : new Uri(url).LocalPath;
            if (!File.Exists(path))
            {
                return new Page { Url = url, Error = CefErrorCode.FileNotFound, ErrorText = "ERR_FILE_NOT_FOUND" };
            }
            return new Page { Url = url, Status = 200, Text = File.ReadAllText(path) };
        }

        /// <summary>
        /// Follows redirects by hand, so the cookies each answer sets go with the next request.
        /// </summary>
        private static Page Fetch(string url)
        {
            try
            {
                for (var redirects = 0; ; redirects++)
                {
                    // Requests go through HttpWebRequest, not Chromium's network stack, so the
                    // headers, caching and the absent user agent differ from what the engine would
                    // send for the same address.
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.AllowAutoRedirect = false;
                    request.CookieContainer = CookieManager.Container;
                    var locale = Cef.Settings == null ? null : Cef.Settings.Locale;
                    if (!string.IsNullOrEmpty(locale)) request.Headers[HttpRequestHeader.AcceptLanguage] = locale;
                    HttpWebResponse response;
                    try
                    {
                        response = (HttpWebResponse)request.GetResponse();
                    }
                    catch (WebException e) when (e.Response != null)
                    {
                        response = (HttpWebResponse)e.Response;
                    }
                    using (response)
                    {
                        CookieManager.Remember(response.ResponseUri);
                        var status = (int)response.StatusCode;
                        var location = response.Headers[HttpResponseHeader.Location];
                        if (status / 100 == 3 && location != null && redirects < 20)
                        {
                            url = new Uri(response.ResponseUri, location).AbsoluteUri;
                            continue;
                        }
                        var body = new MemoryStream();
                        using (var stream = response.GetResponseStream()) stream.CopyTo(body);
                        var page = new Page { Url = url, Status = status, Data = body.ToArray() };
                        var disposition = response.Headers["Content-Disposition"];
                        if (disposition != null && disposition.TrimStart().StartsWith("attachment", StringComparison.OrdinalIgnoreCase))
                        {
                            page.Disposition = new ContentDisposition(disposition);
                            return page;
                        }
                        var charset = string.IsNullOrEmpty(response.CharacterSet) ? "utf-8" : response.CharacterSet;
                        page.Text = Encoding.GetEncoding(charset).GetString(page.Data);
                        return page;
                    }
                }
            }
            catch (WebException e)
            {
                var error = e.Status == WebExceptionStatus.ConnectFailure ? CefErrorCode.ConnectionRefused
                    : e.Status == WebExceptionStatus.NameResolutionFailure ? CefErrorCode.NameNotResolved
                    : CefErrorCode.Failed;
                return new Page { Url = url, Error = error, ErrorText = e.Message };
            }
            catch (Exception e) when (e is UriFormatException || e is NotSupportedException || e is ArgumentException)
            {
                return new Page { Url = url, Error = CefErrorCode.Failed, ErrorText = e.Message };
            }
        }

        /// <summary>
        /// An attachment is a download, not a page: the owner's download handler says where it goes.
        /// </summary>
        private void Download(Page page)
        {
            var handler = owner.DownloadHandler;
            var name = string.IsNullOrEmpty(page.Disposition.FileName) ? Path.GetFileName(new Uri(page.Url).AbsolutePath) : page.Disposition.FileName;
            var item = new DownloadItem { Url = page.Url, SuggestedFileName = name };
            var callback = new BeforeDownloadCallback();
            if (handler != null) handler.OnBeforeDownload(this, item, callback);
            callback.IsDisposed = true;
            var path = callback.Path;
            if (path != null && callback.ShowDialog) path = OnUiThread(() => AskSavePath(callback.Path));
            if (path == null)
            {
                item.IsCancelled = true;
            }
            else
            {
                item.FullPath = Path.GetFullPath(path);
                File.WriteAllBytes(item.FullPath, page.Data);
                item.IsComplete = true;
            }
            // CefSharp reports a download through repeated OnDownloadUpdated calls with a callback
            // that can pause or cancel it; this stub writes the whole file at once and calls it a
            // single time with a null callback.
            if (handler != null) handler.OnDownloadUpdated(this, item, null);
        }

        private static string AskSavePath(string path)
        {
            using (var dialog = new SaveFileDialog())
            {
                var full = Path.GetFullPath(path);
                dialog.InitialDirectory = Path.GetDirectoryName(full);
                dialog.FileName = Path.GetFileName(full);
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private T OnUiThread<T>(Func<T> action)
        {
            var control = owner as Control;
            if (control != null && control.InvokeRequired) return (T)control.Invoke(action);
            return action();
        }

        IFrame IBrowser.MainFrame
        {
            get { return this; }
        }

        public void Reload()
        {
            Navigate(Address, false);
        }

        IBrowserHost IBrowser.GetHost()
        {
            return this;
        }

        bool IFrame.IsMain
        {
            get { return true; }
        }

        public void LoadUrl(string url)
        {
            Navigate(url, true);
        }

        /// <summary>
        /// Unlike CefSharp, which runs the code in the frame's JavaScript context, this stub only
        /// writes the code to the console, so nothing a script would do to the page ever happens.
        /// </summary>
        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            Console.WriteLine("[script not run, no JavaScript engine] " + code);
        }

        public Task<string> GetSourceAsync()
        {
            lock (sync) return Task.FromResult(source);
        }

        public void ClearStorage(DataStorageType dataStorageTypes, IClearStorageCallback callback)
        {
            if ((dataStorageTypes & DataStorageType.Cookies) != 0) CookieManager.Clear();
            callback.OnClearStorage(DataStorageType.None);
        }

        /// <summary>
        /// CefSharp opens Chromium's developer tools window; this stub shows a plain form with a
        /// read-only text box holding the source as last loaded, which does not update and cannot
        /// be inspected.
        /// </summary>
        public void ShowDevTools()
        {
            OnUiThread(() =>
            {
                if (devTools == null || devTools.IsDisposed)
                {
                    devTools = new Form { Text = "DevTools - " + Address, Size = new Size(800, 600) };
                    devTools.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = source });
                }
                devTools.Show();
                return devTools;
            });
        }

        public void CloseDevTools()
        {
            OnUiThread(() =>
            {
                if (devTools != null) devTools.Close();
                devTools = null;
                return devTools;
            });
        }

        private sealed class Page
        {
            public string Url;
            public int Status;
            public byte[] Data;
            public string Text;
            public ContentDisposition Disposition;
            public CefErrorCode Error;
            public string ErrorText;
        }

        private sealed class BeforeDownloadCallback : IBeforeDownloadCallback
        {
            public string Path;
            public bool ShowDialog;

            public bool IsDisposed { get; set; }

            public void Continue(string downloadPath, bool showDialog)
            {
                Path = downloadPath;
                ShowDialog = showDialog;
            }
        }
    }
}
