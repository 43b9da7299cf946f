using CefSharp;

namespace Raltefen.Desktop.Browser.Browser.Handlers;

/// <summary>
///     Открывает DevTools по F12; остальные клавиши обрабатываются как обычно.
/// </summary>
public class CustomKeyboardHandler : IKeyboardHandler
{
    public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, int windowsKeyCode, CefEventFlags modifiers)
    {
        if (windowsKeyCode != (int)Keys.F12) return false;

        browser.GetHost().ShowDevTools();
        return true;
    }
}
