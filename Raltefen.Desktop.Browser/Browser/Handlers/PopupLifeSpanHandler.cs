using CefSharp;
using Serilog;

namespace Raltefen.Desktop.Browser.Browser.Handlers;

/// <summary>
///     Открывает всплывающие окна страницы в новой форме браузера вместо собственного окна Chromium.
/// </summary>
/// <param name="context">Контекст UI-потока формы.</param>
/// <param name="form">Форма-владелец новых окон.</param>
public class PopupLifeSpanHandler(SynchronizationContext context, BrowserForm form) : ILifeSpanHandler
{
    /// <returns>true: собственное окно Chromium не открывается.</returns>
    public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl)
    {
        Log.Information("Всплывающее окно: {Url}", targetUrl);
        context.Post(_ => new BrowserForm(targetUrl).Show(form), null);
        return true;
    }
}
