/*
 * Adds Show DevTools to each context menu and opens DevTools when it is picked; other commands go
 * back to the engine.
 */
namespace CefSharp.WinForms.Example.Handlers
{
    /// <summary>
    /// The EdgeLogic page's right-click menu: adds Show DevTools to the engine's items.
    /// </summary>
    public class MenuHandler : IContextMenuHandler
    {
        /// <summary>
        /// An id past CustomFirst stays clear of the engine's built-in command ids.
        /// </summary>
        private const CefMenuCommand ShowDevTools = CefMenuCommand.CustomFirst + 1;

        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model)
        {
            model.AddItem(ShowDevTools, "Show DevTools");
        }

        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, CefMenuCommand commandId)
        {
            if (commandId != ShowDevTools)
            {
                return false;
            }
            browser.GetHost().ShowDevTools();
            return true;
        }
    }
}
