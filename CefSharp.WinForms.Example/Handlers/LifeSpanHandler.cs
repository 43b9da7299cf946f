using System.Drawing;
using System.Windows.Forms;
using CefSharp.Example;

namespace CefSharp.WinForms.Example.Handlers
{
    /// <summary>
    /// Opens a popup's address in a new window with its own browser, instead of the engine's popup window.
    /// </summary>
    public class LifeSpanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl)
        {
            chromiumWebBrowser.OnUiThread(() =>
            {
                var popup = new Form { Text = targetUrl, Size = new Size(800, 600) };
                popup.Controls.Add(new ChromiumWebBrowser(targetUrl) { Dock = DockStyle.Fill });
                popup.Show(((Control)chromiumWebBrowser).FindForm());
                return popup;
            });
            return true;
        }
    }
}
