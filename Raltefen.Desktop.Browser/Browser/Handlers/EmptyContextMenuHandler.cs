using CefSharp;

namespace Raltefen.Desktop.Browser.Browser.Handlers;

/// <summary>
///     Очищает контекстное меню, поэтому по правому щелчку меню не появляется.
/// </summary>
public class EmptyContextMenuHandler : IContextMenuHandler
{
    public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model)
    {
        model.Clear();
    }

    public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, CefMenuCommand commandId)
    {
        return false;
    }
}
