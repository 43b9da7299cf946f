using System.Windows.Forms;
using CefSharp.Example;

namespace CefSharp.WinForms.Example.Handlers
{
    /// <summary>
    /// Fullscreen: the window that holds the browser becomes borderless and maximized, and back.
    /// </summary>
    public class DisplayHandler : IDisplayHandler
    {
        public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen)
        {
            chromiumWebBrowser.OnUiThread(() =>
            {
                var form = ((Control)chromiumWebBrowser).FindForm();
                form.FormBorderStyle = fullscreen ? FormBorderStyle.None : FormBorderStyle.Sizable;
                form.WindowState = fullscreen ? FormWindowState.Maximized : FormWindowState.Normal;
                return form;
            });
        }
    }
}
