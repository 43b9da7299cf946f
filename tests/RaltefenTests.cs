/*
 * Drives BrowserForm end to end under xUnit. Each test opens a form on the shared UI thread
 * through Open. It then either lets the real Chromium browser load from a LoopbackServer, or calls
 * the browser's handlers and internal event callbacks directly with crafted arguments. Serilog
 * events go into a queue owned by the test instance, so tests can assert on the message templates
 * and levels the form logs. OverlayShown, SendRestore and Dispose all work on the form field that
 * Open sets, so Open has to run first in any test that uses them.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using CefSharp.Internals;
using CefSharp.WinForms;
using Raltefen.Desktop.Browser.Browser;
using Raltefen.Desktop.Browser.Helpers;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace Browsers.Tests
{
    public class RaltefenTests : IDisposable
    {
        /// <summary>
        /// Filled from whatever thread logs, and read by the test thread while browser callbacks
        /// may still be adding to it, hence the concurrent queue.
        /// </summary>
        private readonly ConcurrentQueue<LogEvent> log = new ConcurrentQueue<LogEvent>();
        /// <summary>
        /// Set by Open and stays null in tests that never open a form, which is why Dispose checks
        /// it.
        /// </summary>
        private BrowserForm form;

        public RaltefenTests()
        {
            // xUnit builds a new instance for each test, so every test replaces the static global
            // logger with one that writes only to its own queue. The level is Verbose so no event
            // is filtered before the assertions see it.
            Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(new Capture(log)).CreateLogger();
        }

        public void Dispose()
        {
            // The form was created on the UI thread and has to be closed there.
            if (form != null) Ui.Invoke(() => form.Close());
        }

        /// <summary>
        /// Serilog sink that only stores each event, keeping its template, level and properties for
        /// the assertions.
        /// </summary>
        private sealed class Capture : ILogEventSink
        {
            private readonly ConcurrentQueue<LogEvent> events;
            public Capture(ConcurrentQueue<LogEvent> events) { this.events = events; }
            public void Emit(LogEvent logEvent) { events.Enqueue(logEvent); }
        }

        /// <summary>
        /// Creates the form on the UI thread and returns its browser control; Single throws unless
        /// there is exactly one. With show false the window stays unshown.
        /// </summary>
        private ChromiumWebBrowser Open(string url, bool show = true)
        {
            form = Ui.Invoke(() => new BrowserForm(url));
            if (show) Ui.Invoke(() => form.Show());
            return Ui.Invoke(() => form.Controls.OfType<ChromiumWebBrowser>().Single());
        }

        private bool OverlayShown()
        {
            // Finds the loading overlay by the text of the control nested two levels inside a
            // panel. It must run on the UI thread, as it does through Ui.Invoke and Ui.WaitUntil.
            return form.Controls.OfType<Panel>().Any(panel => panel.Controls[0].Controls[0].Text == "Загрузка приложения...");
        }

        [Fact]
        public void TheOverlayGoesWhenTheFirstPageArrivesAndOneAttemptIsEnough()
        {
            // Counted with Interlocked because the handler runs on the server's background task,
            // not on the test thread.
            var requests = 0;
            using (var server = new LoopbackServer(context => { Interlocked.Increment(ref requests); LoopbackServer.Write(context, "<title>app</title>"); }))
            {
                Open(server.Url, show: false);
                Assert.True(Ui.Invoke(OverlayShown));
                Ui.Invoke(() => form.Show());
                Ui.WaitUntil(() => !OverlayShown());
                // Leaves time for any retry to reach the server, so a count of one shows the
                // successful load was not repeated.
                Thread.Sleep(1500);
                Assert.Equal(1, requests);
            }
        }

        [Fact]
        public void ARefusedConnectionReloadsUntilTheServerAnswers()
        {
            // A port that was just released, so the first loads are refused.
            var port = LoopbackServer.FreePort();
            Open("http://127.0.0.1:" + port + "/");
            Ui.WaitUntil(() => log.Any(e => e.MessageTemplate.Text.StartsWith("[LoadError]")));
            // After the first refusal plus a wait longer than the reload delay, the overlay must
            // still be up while nothing answers.
            Thread.Sleep(3500);
            Assert.True(Ui.Invoke(OverlayShown));
            // Binding the same port lets a later retry succeed, and WaitUntil then sees the
            // overlay go.
            using (new LoopbackServer(port, context => LoopbackServer.Write(context, "<title>app</title>")))
            {
                Ui.WaitUntil(() => !OverlayShown());
            }
        }

        /// <summary>
        /// Acts as both browser and frame because MainFrame returns itself, so one object fills
        /// both roles in the event args. Reload only counts calls.
        /// </summary>
        private sealed class FakeBrowser : IBrowser, IFrame
        {
            public bool Main;
            public int Reloads;
            public IFrame MainFrame { get { return this; } }
            public void Reload() { Reloads++; }
            public IBrowserHost GetHost() { return null; }
            public bool IsMain { get { return Main; } }
            public void LoadUrl(string url) { }
            public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1) { }
            public Task<string> GetSourceAsync() { return Task.FromResult(""); }
        }

        [Fact]
        public void OnlyARefusedConnectionInTheMainFrameIsReloaded()
        {
            // The cast reaches the control's internal event entry points, so load errors are
            // raised without any real network failure.
            var events = (IWebBrowserInternal)Open(null, show: false);
            var mainRefused = new FakeBrowser { Main = true };
            var mainOther = new FakeBrowser { Main = true };
            var subRefused = new FakeBrowser();
            foreach (var fake in new[] { mainRefused, mainOther, subRefused })
            {
                // Only mainRefused pairs the main frame with a refused connection; mainOther
                // differs in error code and subRefused in not being the main frame.
                var code = fake == mainOther ? CefErrorCode.NameNotResolved : CefErrorCode.ConnectionRefused;
                events.OnLoadError(new LoadErrorEventArgs(fake, fake, code, "error", "http://x/"));
            }
            // The two sleeps bracket the reload delay: no reload at 2.5 seconds, exactly one by 4
            // seconds.
            Thread.Sleep(2500);
            Assert.Equal(0, mainRefused.Reloads);
            Thread.Sleep(1500);
            Assert.Equal(1, mainRefused.Reloads);
            Assert.Equal(0, mainOther.Reloads);
            Assert.Equal(0, subRefused.Reloads);
            // Every error is logged whether or not it leads to a reload, giving three entries.
            Assert.Equal(3, log.Count(e => e.MessageTemplate.Text.StartsWith("[LoadError]")));
        }

        [Fact]
        public void AStatusLessFrameLoadKeepsTheOverlay()
        {
            var events = (IWebBrowserInternal)Open(null, show: false);
            // Status 0 with about:blank does not count as the page arriving.
            events.OnFrameLoadEnd(new FrameLoadEndEventArgs(null, "about:blank", 0));
            Assert.True(Ui.Invoke(OverlayShown));
            // Any real status, even 404, removes the overlay.
            events.OnFrameLoadEnd(new FrameLoadEndEventArgs(null, "http://x/", 404));
            Ui.WaitUntil(() => !OverlayShown());
        }

        [Fact]
        public void FailedAttemptsStopAfterThree()
        {
            Open("http://127.0.0.1:" + LoopbackServer.FreePort() + "/");
            // Waits up to 8 seconds rather than the default 15 for the entry that ends the
            // retries, then expects exactly three attempt entries.
            Ui.WaitUntil(() => log.Any(e => e.MessageTemplate.Text.StartsWith("[LoadUrlRetry] Все")), 8000);
            Assert.Equal(3, log.Count(e => e.MessageTemplate.Text.StartsWith("[LoadUrlRetry] Попытка")));
        }

        [Fact]
        public void ThePageEntersAndLeavesFullscreen()
        {
            // Without a window manager a shown window reads back Normal, so the form stays unshown here.
            var browser = Open(null, show: false);
            // Called from the test thread, so the test polls until the form shows all three
            // expected properties.
            browser.DisplayHandler.OnFullscreenModeChange(browser, browser.GetBrowser(), true);
            Ui.WaitUntil(() => form.TopMost && form.FormBorderStyle == FormBorderStyle.None && form.WindowState == FormWindowState.Maximized);
            browser.DisplayHandler.OnFullscreenModeChange(browser, browser.GetBrowser(), false);
            Ui.WaitUntil(() => !form.TopMost && form.FormBorderStyle == FormBorderStyle.Sizable && form.WindowState == FormWindowState.Normal);
        }

        [Fact]
        public void APopupOpensAsANewWindowOwnedByTheForm()
        {
            var browser = Open(null);
            // The handler must return true and still leave exactly one new BrowserForm owned by
            // this form.
            Assert.True(browser.LifeSpanHandler.OnBeforePopup(browser, browser.GetBrowser(), browser.GetMainFrame(), "http://127.0.0.1:1/popup"));
            Ui.WaitUntil(() => form.OwnedForms.OfType<BrowserForm>().Count() == 1);
        }

        [Fact]
        public void F12OpensDevToolsAndClosingTheFormClosesThem()
        {
            var browser = Open(null);
            // DevTools is recognised by the title of any open form, so this check runs on the UI
            // thread.
            Func<bool> devToolsOpen = () => Application.OpenForms.Cast<Form>().Any(f => f.Text.StartsWith("DevTools"));
            // F11 is not handled here: it returns false and opens nothing.
            Assert.False(browser.KeyboardHandler.OnKeyEvent(browser, browser.GetBrowser(), (int)Keys.F11, CefEventFlags.None));
            Assert.False(Ui.Invoke(devToolsOpen));
            // F12 is sent on the UI thread because handling it creates a window.
            Assert.True(Ui.Invoke(() => browser.KeyboardHandler.OnKeyEvent(browser, browser.GetBrowser(), (int)Keys.F12, CefEventFlags.None)));
            Assert.True(Ui.Invoke(devToolsOpen));
            // Closing the owner must close DevTools too, checked right after Close returns.
            Ui.Invoke(() => form.Close());
            Assert.False(Ui.Invoke(devToolsOpen));
        }

        [Fact]
        public void ARightClickShowsNoMenu()
        {
            var browser = Open(null, show: false);
            var model = new MenuModel();
            model.AddItem(CefMenuCommand.Back, "Back");
            browser.MenuHandler.OnBeforeContextMenu(browser, browser.GetBrowser(), browser.GetMainFrame(), model);
            // The handler empties the model, removing the one item added above.
            Assert.Equal(0, model.Count);
        }

        [Fact]
        public void ConsoleMessagesFromWarningUpAreLoggedAtTheirLevel()
        {
            var events = (IWebBrowserInternal)Open(null, show: false);
            foreach (var level in new[] { LogSeverity.Verbose, LogSeverity.Info, LogSeverity.Warning, LogSeverity.Error, LogSeverity.Fatal })
            {
                events.OnConsoleMessage(new ConsoleMessageEventArgs(level, "message " + level, "page.js", 7));
            }
            var console = log.Where(e => e.MessageTemplate.Text.StartsWith("Console:")).ToList();
            Assert.Equal(new[] { LogEventLevel.Warning, LogEventLevel.Error, LogEventLevel.Fatal }, console.Select(e => e.Level).ToArray());
            // Serilog renders a string property with quotes, hence the escaped quotes in the
            // expected text.
            Assert.Equal("\"message Warning\"", console[0].Properties["Message"].ToString());
        }

        [Fact]
        public void EngineSeveritiesMapToTheSerilogLevelOfTheSameMeaning()
        {
            // Default is expected to map to Information, like Info.
            Assert.Equal(LogEventLevel.Information, LogSeverity.Default.ToSerilogLevel());
            Assert.Equal(LogEventLevel.Verbose, LogSeverity.Verbose.ToSerilogLevel());
            Assert.Equal(LogEventLevel.Information, LogSeverity.Info.ToSerilogLevel());
            Assert.Equal(LogEventLevel.Warning, LogSeverity.Warning.ToSerilogLevel());
            Assert.Equal(LogEventLevel.Error, LogSeverity.Error.ToSerilogLevel());
            Assert.Equal(LogEventLevel.Fatal, LogSeverity.Fatal.ToSerilogLevel());
        }

        private void SendRestore()
        {
            // WndProc is protected, so reflection is how the test feeds it a message.
            var wndProc = typeof(BrowserForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // Message 0x8001 with no window handle, delivered on the UI thread.
            Ui.Invoke(() => wndProc.Invoke(form, new object[] { Message.Create(IntPtr.Zero, 0x8001, IntPtr.Zero, IntPtr.Zero) }));
        }

        [Fact]
        public void WmAppRestoreBringsTheWindowBack()
        {
            Open(null, show: false);
            // A top-most minimized form is expected back maximized; the non-top-most case below
            // comes back as Normal.
            Ui.Invoke(() => { form.TopMost = true; form.WindowState = FormWindowState.Minimized; });
            SendRestore();
            Assert.Equal(FormWindowState.Maximized, Ui.Invoke(() => form.WindowState));

            Ui.Invoke(() => { form.TopMost = false; form.WindowState = FormWindowState.Minimized; });
            SendRestore();
            Assert.Equal(FormWindowState.Normal, Ui.Invoke(() => form.WindowState));

            // The form was never shown, so this restore must also make it visible.
            Assert.False(Ui.Invoke(() => form.Visible));
            SendRestore();
            Assert.True(Ui.Invoke(() => form.Visible));
        }

        [Fact]
        public void StartedWithoutAnAddressItSaysSoAndExits()
        {
            // Runs the built program under mono from the test output folder with no arguments.
            var start = new ProcessStartInfo("mono", "Raltefen.Desktop.Browser.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var program = Process.Start(start))
            {
                // The output is read to the end before waiting, so a full pipe cannot stall the
                // child while the test waits for it to exit.
                var output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                Assert.Equal(1, program.ExitCode);
                Assert.Contains("Не указан URL", output);
            }
        }
    }
}
