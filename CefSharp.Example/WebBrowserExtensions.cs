using System;
using System.Windows.Forms;

namespace CefSharp.Example
{
    public static class WebBrowserExtensions
    {
        /// <summary>
        /// The engine calls handlers off the UI thread: the action runs on the browser control's thread.
        /// </summary>
        public static T OnUiThread<T>(this IWebBrowser chromiumWebBrowser, Func<T> action)
        {
            var control = (Control)chromiumWebBrowser;
            return control.InvokeRequired ? (T)control.Invoke(action) : action();
        }
    }
}
