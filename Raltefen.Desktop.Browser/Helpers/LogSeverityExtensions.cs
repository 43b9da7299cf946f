using CefSharp;
using Serilog.Events;

namespace Raltefen.Desktop.Browser.Helpers;

/// <summary>
///     Расширения для уровней сообщений консоли Chromium.
/// </summary>
public static class LogSeverityExtensions
{
    /// <summary>
    ///     Переводит уровень сообщения Chromium в уровень Serilog того же значения.
    /// </summary>
    public static LogEventLevel ToSerilogLevel(this LogSeverity severity) => severity switch
    {
        LogSeverity.Verbose => LogEventLevel.Verbose,
        LogSeverity.Warning => LogEventLevel.Warning,
        LogSeverity.Error => LogEventLevel.Error,
        LogSeverity.Fatal => LogEventLevel.Fatal,
        _ => LogEventLevel.Information
    };
}
