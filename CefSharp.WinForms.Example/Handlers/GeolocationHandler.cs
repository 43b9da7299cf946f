using System.Windows.Forms;
using CefSharp.Example;

namespace CefSharp.WinForms.Example.Handlers
{
    /// <summary>
    /// Asks the user whether the requesting page may know the location, and answers the request.
    /// </summary>
    public class GeolocationHandler : IGeolocationHandler
    {
        public bool OnRequestGeolocationPermission(IWebBrowser chromiumWebBrowser, IBrowser browser, string requestingUrl, IGeolocationCallback callback)
        {
            var answer = chromiumWebBrowser.OnUiThread(() => MessageBox.Show(requestingUrl + " wants to use your computer's location. Allow?", "Geolocation", MessageBoxButtons.YesNo));
            callback.Continue(answer == DialogResult.Yes);
            return true;
        }
    }
}
