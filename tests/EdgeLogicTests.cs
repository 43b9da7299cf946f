/*
 * Tests that host the two EdgeLogic user controls, AdvEdgeLogicBrowser and
 * AdvEdgeLogicBrowserTest, on WinForms forms and drive the object each page has bound as
 * "syncBridge", checking that values and events pass both ways between page and host. Further
 * tests cover AdvWebBrowser's downloads and Accept-Language, the naming rules of
 * CustomDownloadHandler, JsBridge's delegates, which links BrowserGuide opens, and the browser's
 * dialog, geolocation, popup, fullscreen, menu and download handlers. Controls are created and
 * touched only inside Ui.Invoke. Every form made by Host is kept in forms, and Dispose closes them
 * all after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using CefSharp.WinForms.Example;
using CEFInterface;
using Xunit;

namespace Browsers.Tests
{
    public class EdgeLogicTests : IDisposable
    {
        /// <summary>
        /// SimulationRun returns this text when no host control is attached to the SyncBridge, as
        /// the unbound case asserts.
        /// </summary>
        private const string NotBound = "The validator has not been correctly bound.";
        private readonly List<Form> forms = new List<Form>();

        /// <summary>
        /// xUnit builds a new instance for each test, so the current folder is moved before every
        /// test.
        /// </summary>
        public EdgeLogicTests()
        {
            // The controls find their page in the program's folder, not in the current one.
            Environment.CurrentDirectory = Path.GetTempPath();
        }

        /// <summary>
        /// xUnit calls this after each test. It closes every form Host recorded, on the UI thread.
        /// </summary>
        public void Dispose()
        {
            Ui.Invoke(() => forms.ForEach(form => form.Close()));
        }

        /// <summary>
        /// The control is created inside the Ui.Invoke call, and its form is recorded for Dispose.
        /// With show false the form stays hidden, which the fullscreen check needs.
        /// </summary>
        private T Host<T>(Func<T> create, bool show = true) where T : Control
        {
            return Ui.Invoke(() =>
            {
                var control = create();
                var form = new Form();
                form.Controls.Add(control);
                forms.Add(form);
                if (show) form.Show();
                return control;
            });
        }

        /// <summary>
        /// Index 0 is always the AdvEdgeLogicBrowser and index 1 the AdvEdgeLogicBrowserTest, each
        /// on its own form. Tests pick one control by this order. Both get the same four arguments.
        /// </summary>
        private UserControl[] Both(string config = "{\"c\":1}", string selected = "[\"s\"]", string all = "[\"a\",\"s\"]", string language = "de-DE")
        {
            return new UserControl[]
            {
                Host(() => new AdvEdgeLogicBrowser(config, selected, all, language)),
                Host(() => new AdvEdgeLogicBrowserTest(config, selected, all, language))
            };
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // This is a depth-first, pre-order walk: each child comes before its own descendants,
            // down the whole tree.
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        private static ChromiumWebBrowser BrowserIn(Control control)
        {
            // Single throws unless the control holds exactly one ChromiumWebBrowser at any depth.
            return Ui.Invoke(() => Descendants(control).OfType<ChromiumWebBrowser>().Single());
        }

        private static SyncBridge Page(Control control)
        {
            // The bound object is the page's side of the bridge, so calling its methods acts as
            // the page script would.
            return (SyncBridge)BrowserIn(control).JavascriptObjectRepository.GetBoundObject("syncBridge");
        }

        private static T Find<T>(Control control, string name) where T : Control
        {
            // Find searches all child levels. Single requires exactly one control with that name.
            return (T)control.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// One fake answers all three callback interfaces and records what a handler passes. Path
        /// holds a download target. Answer holds the bool given: showDialog for a download, success
        /// for a dialog, allow for geolocation. IsDisposed is always false.
        /// </summary>
        private sealed class Callback : IBeforeDownloadCallback, IJsDialogCallback, IGeolocationCallback
        {
            public string Path;
            public bool? Answer;
            public bool IsDisposed { get { return false; } }
            public void Continue(string downloadPath, bool showDialog) { Path = downloadPath; Answer = showDialog; }
            public void Continue(bool success, string userInput) { Answer = success; }
            public void Continue(bool allow) { Answer = allow; }
        }

        /// <summary>
        /// The config is null here, so the test also checks what the page reads in its place.
        /// </summary>
        [Fact]
        public void BothControlsShowTheEdgeLogicPageWithWhatTheyWereGiven()
        {
            foreach (var control in Both(config: null))
            {
                var browser = BrowserIn(control);
                // The page loads asynchronously, so the test polls the frame's source for the page
                // title.
                Ui.WaitUntil(() => browser.GetMainFrame().GetSourceAsync().Result.Contains("<title>EdgeLogic</title>"));
                // The page is found under the program's base folder, even though the current
                // folder was moved to the temp folder.
                Assert.Equal(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EdgeLogic", "index.html")).AbsoluteUri, browser.Address);
                var page = Page(control);
                // The null config is read back as "{}". Selected tags, all tags and language come
                // back as given.
                Assert.Equal(new[] { "{}", "[\"s\"]", "[\"a\",\"s\"]", "de-DE" }, Ui.Invoke(() => new[] { page.LoadConfig(), page.LoadSelectTags(), page.GetTags(), page.GetCurrentLanguage() }));
            }
        }

        /// <summary>
        /// Each handler records the sender, which carries the JSON the page saved.
        /// </summary>
        [Fact]
        public void SavingFromThePageRaisesTheControlsEventsWithTheJson()
        {
            foreach (var control in Both())
            {
                var sent = new List<string>();
                ((IEdgeLogic)control).Config_Changed += (sender, e) => sent.Add("config " + sender);
                ((IEdgeLogic)control).SelectedTags_Changed += (sender, e) => sent.Add("tags " + sender);
                // The config is saved before the tags, so the expected list has config first.
                Ui.Invoke(() => Page(control).SaveConfig("{\"c\":2}"));
                Ui.Invoke(() => Page(control).SaveSelectTags("[\"t\"]"));
                Assert.Equal(new[] { "config {\"c\":2}", "tags [\"t\"]" }, sent);
                // Only the test control has txtConfig and txtTags, which mirror the saved values.
                if (control is AdvEdgeLogicBrowserTest)
                {
                    Assert.Equal("{\"c\":2} [\"t\"]", Ui.Invoke(() => Find<TextBox>(control, "txtConfig").Text + " " + Find<TextBox>(control, "txtTags").Text));
                }
            }
        }

        [Fact]
        public void ScriptChecksAndTagInfoGoThroughTheHostOrSayNothingIsBound()
        {
            // A SyncBridge made directly has no host. A script check then answers NotBound, and
            // tag info is empty.
            var unbound = new SyncBridge();
            Assert.Equal(NotBound, unbound.SimulationRun("print(1)"));
            Assert.Equal("", unbound.GetTagInfo("t1"));
            foreach (var control in Both())
            {
                var page = Page(control);
                var edgeLogic = (IEdgeLogic)control;
                // The page's call returns whatever the handler sets during the event. So a host
                // must call SetValidScript or SetTagInfo inside its handler. For example,
                // "print(1)" comes back as "checked print(1)".
                edgeLogic.Valid_Script += (sender, e) => edgeLogic.SetValidScript("checked " + sender);
                edgeLogic.Get_TagInfo += (sender, e) => edgeLogic.SetTagInfo("info " + sender);
                Assert.Equal("checked print(1)", Ui.Invoke(() => page.SimulationRun("print(1)")));
                Assert.Equal("info t1", Ui.Invoke(() => page.GetTagInfo("t1")));
            }
        }

        [Fact]
        public void TheHostsCallsReachWhatThePageReadsAndSaves()
        {
            foreach (var control in Both())
            {
                var page = Page(control);
                var edgeLogic = (IEdgeLogic)control;
                // SetConfig takes config, selected tags and language together. UpdateAllTags
                // replaces only the list of all tags.
                Ui.Invoke(() => edgeLogic.SetConfig("{\"c\":3}", "[\"u\"]", "fr-FR"));
                Ui.Invoke(() => edgeLogic.UpdateAllTags("[\"u\",\"v\"]"));
                Assert.Equal(new[] { "{\"c\":3}", "[\"u\"]", "[\"u\",\"v\"]", "fr-FR" }, new[] { page.LoadConfig(), page.LoadSelectTags(), page.GetTags(), page.GetCurrentLanguage() });

                // Saving from the page must also change what the host's getters return.
                Ui.Invoke(() => page.SaveConfig("{\"c\":4}"));
                Ui.Invoke(() => page.SaveSelectTags("[\"v\"]"));
                Assert.Equal("{\"c\":4}", edgeLogic.GetConfig());
                Assert.Equal("[\"v\"]", edgeLogic.GetSelectedTags());
            }
        }

        [Fact]
        public void TheTestControlsButtonsRaiseCopyAndShowWhatItsBoxesHold()
        {
            // Both still creates the first control, but only the test control has these buttons
            // and boxes.
            var control = Both()[1];
            var edgeLogic = (IEdgeLogic)control;
            var sent = new List<string>();
            edgeLogic.Config_Changed += (sender, e) => sent.Add("config " + sender);
            edgeLogic.SelectedTags_Changed += (sender, e) => sent.Add("tags " + sender);
            edgeLogic.Valid_Script += (sender, e) => edgeLogic.SetValidScript("checked " + sender);
            edgeLogic.Get_TagInfo += (sender, e) => edgeLogic.SetTagInfo("info " + sender);
            // PerformClick runs on the UI thread, so each click's handlers have finished when
            // click returns.
            Action<string> click = name => Ui.Invoke(() => Find<Button>(control, name).PerformClick());
            // While in use, boxes collects the text of each message box shown, and Answer sets the
            // result a box returns.
            using (var boxes = new MessageBoxes())
            {
                Ui.Invoke(() => { Find<TextBox>(control, "txtTags").Text = "[\"w\"]"; Find<TextBox>(control, "txtConfig").Text = "{\"w\":1}"; });
                // button1 raises the tags event with txtTags' text, and button2 raises the config
                // event with txtConfig's text. The expected order follows the clicks.
                click("button1");
                click("button2");
                Assert.Equal(new[] { "tags [\"w\"]", "config {\"w\":1}" }, sent);
                // Each copy button puts its box's text on the clipboard, which is read back on the
                // UI thread.
                click("btnCopyTags");
                Assert.Equal("[\"w\"]", Ui.Invoke(() => Clipboard.GetText()));
                click("btnCopyConfig");
                Assert.Equal("{\"w\":1}", Ui.Invoke(() => Clipboard.GetText()));
                // button3 raises Valid_Script with "print('Hello!')" and button4 raises
                // Get_TagInfo with "tag1". The handlers' answers then show in message boxes.
                click("button3");
                click("button4");
                Assert.Equal(new[] { "checked print('Hello!')", "info tag1" }, boxes.Texts);
            }
        }

        [Fact]
        public void AdvWebBrowserSavesStudioBatchDownloadsWithoutADialogAndNumbersTakenNames()
        {
            var languages = new List<string>();
            // The server records each request's Accept-Language. Only the /studio path answers as
            // an attachment.
            using (var server = new LoopbackServer(context =>
            {
                languages.Add(context.Request.Headers["Accept-Language"]);
                if (context.Request.Url.AbsolutePath == "/studio")
                    context.Response.AppendHeader("Content-Disposition", "attachment; filename=\"studio_batch_report.csv\"");
                LoopbackServer.Write(context, "<title>files</title>a,b");
            }))
            {
                // The Downloads folder under the base folder is removed so that numbering starts
                // from the bare name.
                var downloads = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloads");
                if (Directory.Exists(downloads)) Directory.Delete(downloads, true);
                Cef.Shutdown();
                var browser = BrowserIn(Host(() => new AdvWebBrowser(server.Url, "zh-CN")));
                Ui.WaitUntil(() => browser.GetMainFrame().GetSourceAsync().Result.Contains("files"));
                // The first request already carries the language the control was given.
                Assert.Equal("zh-CN", languages[0]);
                Assert.True(browser.JavascriptObjectRepository.IsAsync("asyncBridge"));

                var saved = new List<object>();
                ((CustomDownloadHandler)browser.DownloadHandler).Download_Updated += (sender, e) => saved.Add(sender);
                // The same attachment is fetched twice. The first copy drops the "studio_batch_"
                // prefix to give report.csv. The second finds that name taken and becomes
                // report(1).csv.
                browser.LoadUrlAsync(server.Url + "studio").Wait();
                browser.LoadUrlAsync(server.Url + "studio").Wait();
                Assert.Equal(new[] { Path.Combine(downloads, "report.csv"), Path.Combine(downloads, "report(1).csv") }, saved);
                // The saved file holds the response body unchanged.
                Assert.Equal("<title>files</title>a,b", File.ReadAllText(Path.Combine(downloads, "report(1).csv")));
                // A download does not navigate: the address stays at the page first loaded.
                Assert.Equal(server.Url, browser.Address);
            }
        }

        [Fact]
        public void CustomDownloadHandlerAsksForOtherNamesAndNumbersBeforeTheFilesOwnExtension()
        {
            // The folder name is new each run. The file writes below rely on the handler's
            // constructor having created it.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".d");
            var handler = new CustomDownloadHandler(folder);
            // The browser argument is null, so the handler is used on its own.
            Func<string, Callback> download = name =>
            {
                var callback = new Callback();
                handler.OnBeforeDownload(null, new DownloadItem { SuggestedFileName = name }, callback);
                return callback;
            };
            File.WriteAllText(Path.Combine(folder, "report"), "");
            File.WriteAllText(Path.Combine(folder, "r.csv"), "");
            File.WriteAllText(Path.Combine(folder, "r(1).csv"), "");

            // A name without the prefix keeps its name and asks for the save dialog (Answer true).
            var other = download("other.csv");
            Assert.Equal(Path.Combine(folder, "other.csv"), other.Path);
            Assert.Equal(true, other.Answer);
            // Dropping the prefix from "studio_batch_.." leaves only "..", so the full name is
            // kept and the dialog is asked for.
            var leaving = download("studio_batch_..");
            Assert.Equal(Path.Combine(folder, "studio_batch_.."), leaving.Path);
            Assert.Equal(true, leaving.Answer);
            // "report" already exists as a file without extension, so the name becomes "report(1)"
            // and is saved with no dialog.
            var bare = download("studio_batch_report");
            Assert.Equal(Path.Combine(folder, "report(1)"), bare.Path);
            Assert.Equal(false, bare.Answer);
            // r.csv and r(1).csv both exist, so the next free number, 2, goes before ".csv".
            Assert.Equal(Path.Combine(folder, "r(2).csv"), download("studio_batch_r.csv").Path);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void JsBridgeAnswersThroughItsDelegatesOrSaysTheyAreNotSet()
        {
            // The JsBridge is the object the AdvEdgeLogicBrowser binds as "bridge".
            var bridge = (JsBridge)BrowserIn(Both()[0]).JavascriptObjectRepository.GetBoundObject("bridge");
            Func<string[]> read = () => new[] { bridge.GetConfig(), bridge.GetConfigTags(), bridge.GetTags(), bridge.GetTag() };
            // With no delegates set, all four getters return the same text, naming GetConfig even
            // for the other three.
            Assert.All(read(), answer => Assert.Equal("GetConfig is not set!", answer));
            // SetConfig reports the missing delegate on the console, so Console.Out is swapped for
            // a StringWriter and put back right after.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            bridge.SetConfig("c");
            Console.SetOut(console);
            Assert.Equal("SetConfigDelegate is not set!", output.ToString().Trim());

            var saved = new List<string>();
            // The getter passes its own name as the type. The setters pass "SaveConfig" or
            // "SaveConfigTags" with the value.
            bridge.GetSettings = type => "got " + type;
            bridge.SetSettings = (type, value) => saved.Add(type + " " + value);
            Assert.Equal(new[] { "got GetConfig", "got GetConfigTags", "got GetTags", "got GetTag" }, read());
            bridge.SetConfig("c");
            bridge.SetConfigTags("t");
            Assert.Equal(new[] { "SaveConfig c", "SaveConfigTags t" }, saved);
        }

        [Fact]
        public void BrowserGuideOpensOnlyHttpLinksToFilesThroughTheShell()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var opened = Path.Combine(folder, "opened");
            // A shell script named explorer appends its arguments to "opened". The ":" separator
            // in PATH below makes it found first on a Unix-like system.
            File.WriteAllText(Path.Combine(folder, "explorer"), "#!/bin/sh\necho \"$@\" >> " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "explorer")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                var guide = new BrowserGuide();
                // Only http and https links whose path ends in a file name with an extension are
                // opened. The ftp link and the page without an extension are not.
                foreach (var link in new[] { "http://h/f.zip", "ftp://h/f.zip", "http://h/page", "https://h/g.pdf" }) guide.download(link);
                // The launches may finish at any time. The test waits for two lines, then sleeps
                // so that any extra launch can still show up before the exact check.
                Ui.WaitUntil(() => File.Exists(opened) && File.ReadAllLines(opened).Length == 2);
                Thread.Sleep(500);
                // The lines are sorted because the two launches can finish in either order.
                Assert.Equal(new[] { "http://h/f.zip", "https://h/g.pdf" }, File.ReadAllLines(opened).OrderBy(line => line, StringComparer.Ordinal));
            }
            finally
            {
                // PATH is restored even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheBrowsersAnswerDialogsAndTheLocationQuestionThroughMessageBoxes()
        {
            var browser = BrowserIn(Both()[0]);
            using (var boxes = new MessageBoxes())
            {
                var alert = new Callback();
                // An alert returns true and is answered with success once its box is closed.
                Assert.True(Ui.Invoke(() => browser.JsDialogHandler.OnJSDialog(browser, browser.GetBrowser(), CefJsDialogType.Alert, "hello", "", alert)));
                // With Cancel answered, the confirm reports false to the page.
                boxes.Answer = DialogResult.Cancel;
                var confirm = new Callback();
                Assert.True(Ui.Invoke(() => browser.JsDialogHandler.OnJSDialog(browser, browser.GetBrowser(), CefJsDialogType.Confirm, "sure?", "", confirm)));
                // A prompt is not handled: the call returns false and shows no box, so only three
                // texts are recorded.
                Assert.False(browser.JsDialogHandler.OnJSDialog(browser, browser.GetBrowser(), CefJsDialogType.Prompt, "name?", "x", new Callback()));
                boxes.Answer = DialogResult.Yes;
                var location = new Callback();
                // With Yes answered, location access is allowed. The box text names the asking
                // origin.
                Assert.True(Ui.Invoke(() => browser.GeolocationHandler.OnRequestGeolocationPermission(browser, browser.GetBrowser(), "http://maps/", location)));

                Assert.Equal(new bool?[] { true, false, true }, new[] { alert.Answer, confirm.Answer, location.Answer });
                Assert.Equal(new[] { "hello", "sure?", "http://maps/ wants to use your computer's location. Allow?" }, boxes.Texts);
            }
        }

        [Fact]
        public void TheBrowsersOpenPopupsGoFullscreenAddDevToolsToTheMenuAndSaveThroughTheDialog()
        {
            var browser = BrowserIn(Both()[0]);
            // OnBeforePopup returns true because the handler opens the popup itself, as a form
            // owned by forms[0] (the first control's form) with a browser at the popup's URL.
            Assert.True(browser.LifeSpanHandler.OnBeforePopup(browser, browser.GetBrowser(), browser.GetMainFrame(), "http://127.0.0.1:1/popup"));
            Ui.WaitUntil(() => forms[0].OwnedForms.Any(popup => popup.Text == "http://127.0.0.1:1/popup" && BrowserIn(popup).Address == "http://127.0.0.1:1/popup"));

            // Without a window manager a shown window reads back Normal, so this window stays unshown.
            var unshown = Host(() => new ChromiumWebBrowser(), show: false);
            // The handler acts on the browser passed in: going fullscreen makes that browser's
            // form borderless and maximized, and leaving restores Sizable and Normal.
            browser.DisplayHandler.OnFullscreenModeChange(unshown, unshown.GetBrowser(), true);
            Assert.Equal("None Maximized", Ui.Invoke(() => unshown.FindForm().FormBorderStyle + " " + unshown.FindForm().WindowState));
            browser.DisplayHandler.OnFullscreenModeChange(unshown, unshown.GetBrowser(), false);
            Assert.Equal("Sizable Normal", Ui.Invoke(() => unshown.FindForm().FormBorderStyle + " " + unshown.FindForm().WindowState));

            var model = new MenuModel();
            // After OnBeforeContextMenu the model holds a single item.
            browser.MenuHandler.OnBeforeContextMenu(browser, browser.GetBrowser(), browser.GetMainFrame(), model);
            Assert.Equal(1, model.Count);
            // Commands other than the custom one, such as Back, are left to the default (false).
            // CustomFirst + 1 is handled and opens a DevTools window.
            Assert.False(browser.MenuHandler.OnContextMenuCommand(browser, browser.GetBrowser(), browser.GetMainFrame(), CefMenuCommand.Back));
            Assert.True(browser.MenuHandler.OnContextMenuCommand(browser, browser.GetBrowser(), browser.GetMainFrame(), CefMenuCommand.CustomFirst + 1));
            Assert.True(Ui.Invoke(() => Application.OpenForms.Cast<Form>().Any(form => form.Text.StartsWith("DevTools"))));

            var download = new Callback();
            // This handler keeps the suggested name as a bare relative path and asks for the save
            // dialog.
            browser.DownloadHandler.OnBeforeDownload(browser.GetBrowser(), new DownloadItem { SuggestedFileName = "x.zip" }, download);
            Assert.Equal("x.zip", download.Path);
            Assert.Equal(true, download.Answer);
        }
    }
}
