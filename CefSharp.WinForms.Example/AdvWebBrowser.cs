using System;
using System.IO;
using System.Windows.Forms;

namespace CefSharp.WinForms.Example
{
    /// <summary>
    /// A browser at url; its downloads go through CustomDownloadHandler into a Downloads folder beside the
    /// program, and the page can call AsyncJsBridge as "asyncBridge".
    /// </summary>
    public class AdvWebBrowser : UserControl
    {
        public AdvWebBrowser(string url, string locale)
        {
            // 初始化CefSharp（如果尚未初始化）
            if (!Cef.IsInitialized)
            {
                CefSettings settings = new CefSettings();
                settings.Locale = locale;
                if (!Cef.Initialize(settings))
                {
                    throw new Exception("Unable to Initialize Cef");
                }
            }
            var browser = new ChromiumWebBrowser(url) { Dock = DockStyle.Fill };
            browser.DownloadHandler = new CustomDownloadHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloads"));
            browser.JavascriptObjectRepository.Register("asyncBridge", new AsyncJsBridge(), isAsync: true, options: BindingOptions.DefaultBinder);
            Controls.Add(browser);
        }
    }
}
