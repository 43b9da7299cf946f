using System.Windows.Forms;

namespace CefSharp.Example
{
    /// <summary>
    /// Shows the page's alert and confirm as message boxes and answers them through the callback.
    /// </summary>
    public class JsDialogHandler : IJsDialogHandler
    {
        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback)
        {
            if (dialogType == CefJsDialogType.Prompt)
            {
                return false;
            }
            var buttons = dialogType == CefJsDialogType.Confirm ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            var answer = chromiumWebBrowser.OnUiThread(() => MessageBox.Show(messageText, chromiumWebBrowser.Address, buttons));
            callback.Continue(answer == DialogResult.OK, null);
            return true;
        }
    }
}
