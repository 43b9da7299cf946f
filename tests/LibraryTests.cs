/*
 * Tests of library helpers. The DeleteAll and DeleteOnlySiteData extensions of IBrowserHost are
 * checked twice: once against a real browser whose page sets a cookie, and once through
 * RecordingHost, which only records the flags it is given. Further tests cover how
 * TaskClearStorageCallback completes or cancels, how InjectCodeSettings.IsSame compares settings,
 * and how CommFun.ErrorLog lays out its file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.Callback;
using CefSharp.Example;
using CefSharp.WinForms;
using Xunit;

namespace Browsers.Tests
{
    public class LibraryTests
    {
        [Fact]
        public async Task DeleteAllAndDeleteOnlySiteDataClearTheCookiesThatAPageSet()
        {
            // The cookie's value is the request path without slashes, so loading "/abc" sets
            // session=abc.
            using (var server = new LoopbackServer(context =>
            {
                context.Response.AppendHeader("Set-Cookie", "session=" + context.Request.Url.AbsolutePath.Trim('/') + "; Path=/");
                LoopbackServer.Write(context, "<title>t</title>");
            }))
            {
                var browser = Ui.Invoke(() => new ChromiumWebBrowser());
                var manager = Cef.GetGlobalCookieManager();
                // Both deletes run in turn. Each loop reloads the page first, so the cookie is set
                // again before each delete.
                foreach (var delete in new Func<IBrowserHost, Task<DataStorageType>>[] { DataStorageTypeHelper.DeleteAll, DataStorageTypeHelper.DeleteOnlySiteData })
                {
                    Assert.True((await browser.LoadUrlAsync(server.Url + "abc")).Success);
                    Assert.Contains(await manager.VisitAllCookiesAsync(), cookie => cookie.Name == "session" && cookie.Value == "abc");

                    // None means no storage type failed to clear, and the cookie list must then be
                    // empty.
                    Assert.Equal(DataStorageType.None, await delete(browser.GetBrowser().GetHost()));
                    Assert.Empty(await manager.VisitAllCookiesAsync());
                }
            }
        }

        /// <summary>
        /// ClearStorage records the flags and never calls the callback, so only the flags passed
        /// are checked.
        /// </summary>
        private sealed class RecordingHost : IBrowserHost
        {
            public DataStorageType Types;

            public void ClearStorage(DataStorageType dataStorageTypes, IClearStorageCallback callback)
            {
                Types = dataStorageTypes;
            }

            public void ShowDevTools() { }
            public void CloseDevTools() { }
        }

        [Fact]
        public void DeleteAllClearsEveryKindOfDataWhileDeleteOnlySiteDataKeepsCacheAndDownloads()
        {
            var host = new RecordingHost();
            host.DeleteAll();
            // The whole mask is compared as one number, so any flag added or dropped changes it.
            // NoChecks must not be part of it.
            Assert.Equal(9644031u, (uint)host.Types);
            Assert.False(host.Types.HasFlag(DataStorageType.NoChecks));

            host.DeleteOnlySiteData();
            Assert.Equal(DataStorageType.DomStorage | DataStorageType.Cookies, host.Types);
        }

        [Fact]
        public async Task TaskClearStorageCallbackCompletesWithTheFailedTypesAndIsCancelledWhenDisposedFirst()
        {
            var answered = new TaskClearStorageCallback();
            // OnClearStorage comes before Dispose. The task keeps the types passed, and IsDisposed
            // becomes true.
            answered.OnClearStorage(DataStorageType.Cookies);
            ((IDisposable)answered).Dispose();
            Assert.Equal(DataStorageType.Cookies, await answered.Task);
            Assert.True(((IClearStorageCallback)answered).IsDisposed);

            var unanswered = new TaskClearStorageCallback();
            ((IDisposable)unanswered).Dispose();
            Assert.True(unanswered.Task.IsCanceled);
            Assert.Throws<InvalidOperationException>(() => unanswered.OnClearStorage(DataStorageType.None));
        }

        [Fact]
        public void InjectCodeSettingsAreTheSameOnlyWhenEverythingMatches()
        {
            // make returns a fresh, identical object on every call.
            Func<InjectCodeSettings> make = () => new InjectCodeSettings { IsOnlyForMainFrame = true, IsReThrowErrors = true, InjectUrl = "http://a/", JsCode = "1" };
            var settings = make();

            // Comparing with null is false. Changing any one of the four fields alone also makes
            // IsSame false.
            Assert.False(settings.IsSame(null));
            Assert.True(settings.IsSame(make()));
            var otherCode = make();
            otherCode.JsCode = "2";

            var otherFrame = make();
            otherFrame.IsOnlyForMainFrame = false;
            var otherErrors = make();
            otherErrors.IsReThrowErrors = false;
            var otherUrl = make();
            otherUrl.InjectUrl = "http://b/";
            Assert.All(new[] { otherCode, otherFrame, otherErrors, otherUrl }, other => Assert.False(settings.IsSame(other)));
        }

        [Fact]
        public void ErrorLogAppendsADatedEntryWithTheInnerMessagesInOrder()
        {
            // The log lies in the base folder. It is deleted first so that only this test's
            // entries are read.
            var logFile = AppDomain.CurrentDomain.BaseDirectory + "ErrorLog.log";
            File.Delete(logFile);

            CommFun.GetInstance().ErrorLog(new Exception("outer", new Exception("inner")));
            CommFun.GetInstance().ErrorLog("text");

            // Each entry begins with a blank line and a date line. The outer message comes before
            // the inner one, joined as "outerinner". "text" is the last piece, so the file does
            // not end with CRLF. Both calls yield exactly five pieces.
            var lines = File.ReadAllText(logFile).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal("", lines[0]);
            Assert.True(DateTime.Now - DateTime.Parse(lines[1]) < TimeSpan.FromMinutes(1));
            Assert.Equal("outerinner", lines[2].Substring(0, 10));
            Assert.Equal("text", lines.Last());
            Assert.Equal(5, lines.Length);
        }
    }
}
