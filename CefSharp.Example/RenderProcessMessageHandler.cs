/*
 * Takes the render process's context and focused-node notifications and does nothing with them.
 */
namespace CefSharp.Example
{
    public class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
        /// <summary>
        /// Implemented explicitly, so it is reachable only through the interface.
        /// </summary>
        void IRenderProcessMessageHandler.OnContextCreated(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        public void OnContextReleased(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        public void OnFocusedNodeChanged(IWebBrowser browserControl, IBrowser browser, IFrame frame, IDomNode node)
        {
        }
    }
}
