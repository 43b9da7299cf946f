/*
 * Delegate type for handlers that receive a sender and XMisc_EventArgs.
 */
namespace CefSharp {
    public delegate void XMisc_EventHandler(object sender, XMisc_EventArgs e);
}
