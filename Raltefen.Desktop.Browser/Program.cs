/*
 * Starts a single-instance browser on the URL given as the first argument, logging to the console
 * and to a file beside the program. A second launch finds the running window by its title, posts
 * it the restore message and exits with 0; a missing URL exits with 1.
 */
using CefSharp;
using CefSharp.WinForms;
using Raltefen.Desktop.Browser.Browser;
using Raltefen.Desktop.Browser.Utils;
using Serilog;

namespace Raltefen.Desktop.Browser;

/// <summary>
///     Точка входа приложения.
/// </summary>
internal static class Program
{
    /// <summary>Имя мьютекса единственного экземпляра.</summary>
    private const string SingleInstanceMutexName = "Raltefen.Desktop.Browser.SingleInstance";

    /// <summary>
    ///     Запускает браузер на URL из первого аргумента командной строки.
    /// </summary>
    [STAThread]
    private static int Main(string[] args)
    {
        Log.Logger = new LoggerConfiguration()
            .WriteTo.Console()
            .WriteTo.File(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Raltefen.Desktop.Browser.log"))
            .CreateLogger();
        try
        {
            if (args.Length == 0)
            {
                Log.Error("Не указан URL. Запуск: Raltefen.Desktop.Browser <url>");
                return 1;
            }

            // Owned from creation and held until Main returns, so launches made meanwhile get
            // createdNew false.
            using var mutex = new Mutex(true, SingleInstanceMutexName, out var createdNew);
            if (!createdNew)
            {
                // Окно уже открыто другим экземпляром: оно получает WM_APP + 1 и возвращается.
                Log.Information("Приложение уже запущено, окно «{Title}» возвращается", BrowserForm.Title);
                NativeMethods.BringBack(BrowserForm.Title);
                return 0;
            }

            Cef.Initialize(new CefSettings());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BrowserForm(args[0]));
            Cef.Shutdown();
            return 0;
        }
        finally
        {
            // Runs on every exit path, the early returns included, so buffered log events reach
            // the file.
            Log.CloseAndFlush();
        }
    }
}
