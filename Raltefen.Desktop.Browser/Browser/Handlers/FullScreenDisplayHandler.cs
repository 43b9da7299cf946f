using CefSharp;

namespace Raltefen.Desktop.Browser.Browser.Handlers;

/// <summary>
///     Переводит форму в полноэкранный режим и обратно по запросу страницы.
/// </summary>
/// <param name="form">Форма браузера.</param>
/// <param name="context">Контекст UI-потока формы.</param>
public class FullScreenDisplayHandler(BrowserForm form, SynchronizationContext context) : IDisplayHandler
{
    /// <summary>
    ///     Вызывается вне UI-потока, поэтому изменение формы передаётся в её контекст.
    /// </summary>
    public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen)
    {
        context.Post(_ =>
        {
            if (fullscreen)
                form.ToggleFullScreen();
            else
                form.FixedScreen();
        }, null);
    }
}
