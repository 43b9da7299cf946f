/*
 * End-to-end tests of BrowserForm against a PortalServer on a free loopback port, whose records
 * file holds five records, each an id and a kind. The constructor points the form's PortalAddress
 * setting at the server, routes console output to a StringWriter (the tests read the page scripts
 * the form runs from there), starts Cef, and shows the form. It then waits until the list page is
 * ready. Each delete test picks an option radio and an id, clicks button1, waits on the output or
 * on message boxes, and checks portal.RecordIds. Dispose closes the form, restores the console,
 * stops the server and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CefSharp;
using CefSharp.MinimalExample.WinForms;
using CefSharp.WinForms;
using Portal;
using Xunit;

namespace Browsers.Tests
{
    public class PortalTests : IDisposable
    {
        /// <summary>
        /// This is the window title once the record list is loaded.
        /// </summary>
        private const string ListTitle = "Danh sách hồ sơ KCB";
        /// <summary>
        /// The script that clicks the list's search button. Counting it in the output marks the
        /// start and end of a batch run.
        /// </summary>
        private const string Search = "document.getElementById('bt_TimKiem').click()";
        private readonly string recordsFile = Path.GetTempFileName();
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();
        private readonly PortalServer portal;
        private readonly string address;
        private readonly BrowserForm form;
        private readonly ChromiumWebBrowser browser;

        public PortalTests()
        {
            // Each line is an id and a kind: ids 1 and 4 are duplicates, 2 has another error, and
            // 3 and 5 have none.
            File.WriteAllText(recordsFile, "1 duplicate\n2 error\n3 none\n4 duplicate\n5 none\n");
            var port = LoopbackServer.FreePort();
            portal = new PortalServer(port, recordsFile);
            portal.Start();
            address = "http://127.0.0.1:" + port;
            // The address is set before BrowserForm is built, and the browser is then expected at
            // this address.
            CefSharp.MinimalExample.WinForms.Properties.Settings.Default["PortalAddress"] = address;
            // Synchronized wraps the writer so that console writes from other threads can be read
            // safely.
            Console.SetOut(TextWriter.Synchronized(output));
            // Cef is started for each test, since closing the form shuts it down.
            Cef.Initialize(new CefSettings());
            form = Ui.Invoke(() => new BrowserForm());
            Ui.Invoke(form.Show);
            browser = Ui.Invoke(() => Find<Control>("toolStripContainer").Controls.OfType<ToolStripContentPanel>().Single().Controls.OfType<ChromiumWebBrowser>().Single());
            // Ready means the list title is shown, a page-size radio is enabled and the first
            // search script has run.
            Ui.WaitUntil(() => form.Text == ListTitle && Find<RadioButton>("radioPage20").Enabled && output.ToString().Contains(Search));
        }

        public void Dispose()
        {
            Ui.Invoke(() => form.Close());
            Console.SetOut(console);
            portal.Dispose();
            File.Delete(recordsFile);
        }

        private T Find<T>(string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private void Delete(string option, string id = "")
        {
            // The option and id are set on the UI thread. The click is then posted rather than
            // invoked, and the tests wait on its results themselves.
            Ui.Invoke(() =>
            {
                Find<RadioButton>(option).Checked = true;
                Find<TextBox>("HS_ID").Text = id;
            });
            Ui.Post(() => Find<Button>("button1").PerformClick());
        }

        /// <summary>
        /// A batch run ends by searching the list again, after the one search that the list's load sent.
        /// </summary>
        private void WaitForTheRunToEndWithASearch()
        {
            // The search script holds parentheses and dots, so it is escaped to count literal
            // occurrences.
            Ui.WaitUntil(() => Regex.Matches(output.ToString(), Regex.Escape(Search)).Count == 2, 20000);
        }

        [Fact]
        public void TheDashboardIsSkippedToTheListWhereThePageSizesStayEnabledUntilItIsLeft()
        {
            // Loading skips the dashboard and opens the list, after the status filter is set and a
            // search is run.
            Assert.Equal(address + "/DanhSachHSKCB/Index", browser.Address);
            var scripts = output.ToString();
            Assert.Contains("document.getElementById('cb_TrangThaiHS_I').click()", scripts);
            Assert.Contains("document.getElementById('cb_TrangThaiHS_DDD_L_LBI1T0').click()", scripts);
            Assert.Contains(Search, scripts);

            // On any other page the title changes and the page-size radios are disabled.
            browser.Load(address + "/elsewhere");
            Ui.WaitUntil(() => form.Text == "Không tìm thấy" && !Find<RadioButton>("radioPage500").Enabled);
        }

        [Fact]
        public void DuplicatesOnlyDeletesEveryDuplicateOnTheList()
        {
            // Radio_Loi1 removes only duplicates: ids 1 and 4 go, leaving 2, 3 and 5.
            Delete("Radio_Loi1");
            WaitForTheRunToEndWithASearch();
            Assert.Equal("Info: Đã xóa 2 hồ sơ", Ui.Invoke(() => Find<Label>("Info").Text));
            Assert.Equal(new[] { "2", "3", "5" }, portal.RecordIds);
        }

        [Fact]
        public void ErrorsOnlyDeletesTheRecordsWhosePopupShowsAnError()
        {
            // Radio_Loi2 removes every record with an error, duplicates included: 1, 2 and 4 go.
            Delete("Radio_Loi2");
            WaitForTheRunToEndWithASearch();
            Assert.Equal("Info: Đã xóa 3 hồ sơ", Ui.Invoke(() => Find<Label>("Info").Text));
            Assert.Equal(new[] { "3", "5" }, portal.RecordIds);
        }

        [Fact]
        public void DeleteByIdDeletesAnErrorAtOnceAndAsksFirstForTheRest()
        {
            // This box is shown when no error is found on the record before deleting it.
            const string confirm = "Không tìm thấy lỗi trên hồ sơ\n\r Bạn có muốn tiếp tục XÓA hồ sơ này không?";
            using (var boxes = new MessageBoxes())
            {
                // An empty id gives one prompt. Id 2 has an error and is deleted at once. Ids 3
                // and 9 are asked about first; 9 is not in the list, so deleting it fails. Id 5 is
                // cancelled at the question, so only 2 and 3 are deleted.
                foreach (var id in new[] { "", "2", "3", "9", "5" })
                {
                    var count = boxes.Texts.Count;
                    if (id == "5") boxes.Answer = DialogResult.Cancel;
                    Delete("Radio_Loi3", id);
                    // The expected count of new boxes follows the case for each id given above.
                    Ui.WaitUntil(() => boxes.Texts.Count == count + (id == "5" ? 1 : id == "3" || id == "9" ? 2 : 1));
                }
                Assert.Equal(new[] { "Vui lòng nhập mã hồ sơ", "Xóa Thành Công", confirm, "Xóa Thành Công", confirm, "Xóa thất bại", confirm }, boxes.Texts);
                Assert.Equal(new[] { "1", "4", "5" }, portal.RecordIds);
            }
        }

        [Fact]
        public void DeleteAllAsksThenDeletesEveryRecordWithAMessageForEach()
        {
            using (var boxes = new MessageBoxes())
            {
                // Six boxes in all: one question, then one success for each of the five records.
                // StartsWith is used because the question text goes on.
                Delete("Radio_Loi4");
                Ui.WaitUntil(() => boxes.Texts.Count == 6);
                Assert.StartsWith("Bạn có thực sự muốn xóa toàn bộ Hồ sơ không?", boxes.Texts[0]);
                Assert.All(boxes.Texts.Skip(1), text => Assert.Equal("Xóa Thành Công", text));
                Assert.Empty(portal.RecordIds);
            }
        }

        [Fact]
        public void APageSizeRadioSendsThePagerScriptsForItsSize()
        {
            // Choosing 200 opens the pager's size list and clicks its item DXI3_, and no DXI0_
            // item is clicked.
            Ui.Invoke(() => Find<RadioButton>("radioPage200").Checked = true);
            var scripts = output.ToString();
            Assert.Contains("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", scripts);
            Assert.Contains("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI3_').click()", scripts);
            Assert.DoesNotContain("DXI0_", scripts);
        }

        [Fact]
        public void ClosingTheWindowDisposesTheBrowserAndShutsCefDown()
        {
            // Closing the form disposes the browser and shuts Cef down. Dispose closes the form
            // again afterwards.
            Ui.Invoke(() => form.Close());
            Assert.True(browser.IsDisposed);
            Assert.False(Cef.IsInitialized);
        }

        private object Call(string method, string id)
        {
            // The private instance method is invoked by reflection on the UI thread, with the id
            // as its only argument.
            return Ui.Invoke(() => typeof(BrowserForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { id }));
        }

        [Fact]
        public void GetLoiCutsTheMatchToTheIdAndTellsDuplicatesFromOtherErrors()
        {
            // GetLoi returns "999" for a duplicate, "Khac" for another error and "" for none.
            // XoaHs first deletes record 3 (true), then finds it gone (false).
            Assert.Equal("999", Call("GetLoi", "MaHS=1&amp"));
            Assert.Equal("Khac", Call("GetLoi", "MaHS=2&amp"));
            Assert.Equal("", Call("GetLoi", "MaHS=3&amp"));
            Assert.Equal(true, Call("XoaHs", "MaHS=3&amp"));
            Assert.Equal(false, Call("XoaHs", "MaHS=3&amp"));
        }

        [Fact]
        public void ADeleteWithoutTheSessionCookieIsRefused()
        {
            var request = new WinHttp.WinHttpRequest();
            // This request goes around the browser, so it carries no session cookie. Type.Missing
            // sends an empty body.
            request.Open("POST", address + "/DanhSachHSKCB/DeleteHS?Id=1", false);
            request.Send(Type.Missing);
            // The server refuses with 401 and keeps record 1.
            Assert.Equal(401, request.Status);
            Assert.Contains("1", portal.RecordIds);
        }
    }
}
