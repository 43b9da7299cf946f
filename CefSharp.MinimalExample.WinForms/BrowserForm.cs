/*
 * Hosts a Chromium browser on the portal and lets the user delete records from its record list,
 * either in bulk from the page shown or one at a time by typed ID. Each main-frame load fires
 * scripted clicks that filter and search the list. Address changes enable or disable the page-size
 * radios, which drive the page's pager through injected scripts. Bulk deletion reads the page
 * source, pulls the MaHS link matches with a regex, checks each record's error status and posts a
 * delete. All portal calls are blocking WinHttp requests that carry the browser's cookies, so they
 * run in the user's logged-in session.
 */
namespace CefSharp.MinimalExample.WinForms
{
    using System;
    using System.Windows.Forms;
    using CefSharp.MinimalExample.WinForms.Controls;
    using CefSharp.WinForms;
    using System.Threading.Tasks;
    using WinHttp;
    using System.Text.RegularExpressions;
    using CefSharp.Example;

    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Created in the constructor with the portal address and owned by this form; it is
        /// disposed before Cef.Shutdown on exit or close.
        /// </summary>
        private readonly ChromiumWebBrowser browser;
        // The portal's address, from the program's settings.
        private readonly string portal = Properties.Settings.Default.PortalAddress;
         /// <summary>
         /// Set once the record list page has been reached and never cleared, so later navigations
         /// away from that page keep disabling the page-size radios.
         /// </summary>
         public bool IsActive = false;

        /// <summary>
        /// Running total of deletions shown in Info; it is never reset, so repeated bulk runs keep
        /// adding to the same count.
        /// </summary>
        public int InfoCount = 0;
        public BrowserForm()
        {
            // Must run first so toolStripContainer exists before the browser is added to its
            // content panel.
            InitializeComponent();
            Text = "CefSharp";
            WindowState = FormWindowState.Maximized;

            // The browser starts loading the portal address at once; the handlers below are
            // attached afterwards.
            browser = new ChromiumWebBrowser(portal);

            toolStripContainer.ContentPanel.Controls.Add(browser);
            browser.LoadingStateChanged += OnLoadingStateChanged;
            browser.ConsoleMessage += OnBrowserConsoleMessage;
            browser.StatusMessage += OnBrowserStatusMessage;
            browser.TitleChanged += OnBrowserTitleChanged;
            browser.AddressChanged += OnBrowserAddressChanged;
            browser.FrameLoadEnd += OnBrowserFrameLoadEnd;

            // Replaces CefSharp's default render-process handler with the example handler type.
            browser.RenderProcessMessageHandler = new RenderProcessMessageHandler();
        }
        
        /// <summary>
        /// Runs for every frame load, but only the main frame acts, so iframes on the page do not
        /// repeat the clicks.
        /// </summary>
        private void OnBrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs args)
        {
            if (args.Frame.IsMain)
            {
                // The three scripts are queued in order: open the status combo box, pick its item,
                // then press search, so the list is filtered before it is fetched.
                // ExecuteJavaScriptAsync does not wait for the script or report its result.
                args.Frame.ExecuteJavaScriptAsync("document.getElementById('cb_TrangThaiHS_I').click()", "about:blank", 1);
                args.Frame.ExecuteJavaScriptAsync("document.getElementById('cb_TrangThaiHS_DDD_L_LBI1T0').click()", "about:blank", 1);
                args.Frame.ExecuteJavaScriptAsync("document.getElementById('bt_TimKiem').click()", "about:blank", 1);


            }
        }

        private void OnBrowserConsoleMessage(object sender, ConsoleMessageEventArgs args)
        {
        }

        private void OnBrowserStatusMessage(object sender, StatusMessageEventArgs args)
        {
        }

        /// <summary>
        /// CefSharp raises this off the UI thread; the back and forward setters are empty, and
        /// SetIsLoading only reaches an empty layout method.
        /// </summary>
        private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs args)
        {
            SetCanGoBack(args.CanGoBack);
            SetCanGoForward(args.CanGoForward);

            // A page still loading reports CanReload as false, so the negation yields true while
            // loading.
            this.InvokeOnUiThreadIfRequired(() => SetIsLoading(!args.CanReload));
        }

        private void OnBrowserTitleChanged(object sender, TitleChangedEventArgs args)
        {
            // Marshalled to the UI thread because the form title can only be set there.
            this.InvokeOnUiThreadIfRequired(() => Text = args.Title);
        }
        /// <summary>
        /// The comparisons are exact string matches, so an address with a query string or a
        /// trailing slash counts as some other page.
        /// </summary>
        private void OnBrowserAddressChanged(object sender, AddressChangedEventArgs args)
        {
            if (args.Address == portal + "/DanhSachHSKCB/Index")
            {
                IsActive = true;
                // Control.Invoke is used because this event arrives on a CefSharp thread, not the
                // UI thread.
                radioPage20.Invoke(new Action(() => radioPage20.Enabled = true));
                radioPage50.Invoke(new Action(() => radioPage50.Enabled = true));
                radioPage100.Invoke(new Action(() => radioPage100.Enabled = true));
                radioPage200.Invoke(new Action(() => radioPage200.Enabled = true));
                radioPage500.Invoke(new Action(() => radioPage500.Enabled = true));
            }
            else
            {
                if (args.Address == portal + "/DashboardXml1")
                {
                    // Landing on the dashboard sends the browser straight on to the record list,
                    // which raises this event again and enables the radios.
                    browser.GetMainFrame().LoadUrl(portal + "/DanhSachHSKCB/Index");
                }
                // Before the list page has ever been reached the radios are still disabled from
                // the designer, so there is nothing to turn off.
                if (IsActive)
                {
                    radioPage20.Invoke(new Action(() => radioPage20.Enabled = false));
                    radioPage50.Invoke(new Action(() => radioPage50.Enabled = false));
                    radioPage100.Invoke(new Action(() => radioPage100.Enabled = false));
                    radioPage200.Invoke(new Action(() => radioPage200.Enabled = false));
                    radioPage500.Invoke(new Action(() => radioPage500.Enabled = false));
                }
            }
        }
        private void SetCanGoBack(bool canGoBack)
        {
        }

        private void SetCanGoForward(bool canGoForward)
        {
        }

        private void SetIsLoading(bool isLoading)
        {
            HandleToolStripLayout();
        }

        /// <summary>
        /// Can be called from any thread; the label update is moved to the UI thread.
        /// </summary>
        public void DisplayOutput(string output)
        {
            this.InvokeOnUiThreadIfRequired(() => outputLabel.Text = output);
        }

        private void HandleToolStripLayout(object sender, LayoutEventArgs e)
        {
            HandleToolStripLayout();
        }

        private void HandleToolStripLayout()
        {
        }

        /// <summary>
        /// The browser is disposed before Cef.Shutdown because CEF must have no live browsers when
        /// it shuts down.
        /// </summary>
        private void ExitMenuItemClick(object sender, EventArgs e)
        {
            browser.Dispose();
            Cef.Shutdown();
            Close();
        }
        private void GoButtonClick(object sender, EventArgs e)
        {
        }
        private void BackButtonClick(object sender, EventArgs e)
        {
            browser.Back();
        }

        private void ForwardButtonClick(object sender, EventArgs e)
        {
            browser.Forward();
        }

        private void UrlTextBoxKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Addresses that fail the well-formed check are dropped without any message.
        /// </summary>
        private void LoadUrl(string url)
        {
            if (Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
            {
                browser.Load(url);
            }
        }

        private void ShowDevToolsMenuItemClick(object sender, EventArgs e)
        {
            browser.ShowDevTools();
        }

        private void Msgbox(string str)
        {
            MessageBox.Show(str);
        }

        /// <summary>
        /// The three choices split as: Radio_Loi3 deletes one record by the typed ID, Radio_Loi4
        /// deletes every record matched on the page after confirmation, and Radio_Loi1 or
        /// Radio_Loi2 run the filtered bulk pass in getSource.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (Radio_Loi3.Checked)
            {
                var ID = HS_ID.Text;
                if(ID == "")
                {
                    Msgbox("Vui lòng nhập mã hồ sơ");
                }
                else
                {
                    // The typed ID has no MaHS prefix or suffix, so the variants that use the ID
                    // as given are called.
                    var loi = GetLoi2(ID);
                    if (loi.Length > 0)
                    {
                        var kq = XoaHs2(ID);
                        if (kq)
                        {
                            Msgbox("Xóa Thành Công");
                        }
                        else
                        {
                            Msgbox("Xóa thất bại");
                        }
                    }
                    else
                    {
                        // When the record shows no error the delete only goes ahead if the user
                        // presses OK.
                        DialogResult r1 = MessageBox.Show("Không tìm thấy lỗi trên hồ sơ\n\r Bạn có muốn tiếp tục XÓA hồ sơ này không?", "Cảnh báo", MessageBoxButtons.OKCancel);
                        if (r1 == DialogResult.OK)
                        {
                            Boolean kq = XoaHs2(ID);
                            if (kq)
                            {
                                Msgbox("Xóa Thành Công");
                            }
                            else
                            {
                                Msgbox("Xóa thất bại");
                            }
                        }
                    }
                }
            }
            else if (Radio_Loi4.Checked)
            {
                DialogResult r1 = MessageBox.Show("Bạn có thực sự muốn xóa toàn bộ Hồ sơ không?\n\r Nếu có hãy chọn OK, nếu không chon Cancel!", "Cảnh báo", MessageBoxButtons.OKCancel);
                if(r1 == DialogResult.OK)
                    showSource2();
            }
            else
                showSource();
            
        }
        public void showSource()
        {
#pragma warning disable CS4014
            getSource();
#pragma warning restore CS4014
        }


        /// <summary>
        /// Called from the UI thread, so code after the await resumes there, and the Info updates
        /// and the blocking requests run on that thread.
        /// </summary>
        private async Task getSource()
        {
            try
            {
                var source = await browser.GetBrowser().MainFrame.GetSourceAsync();
                // Each match value keeps the literal "MaHS=" and "&amp" around the ID, which is
                // why GetLoi and XoaHs cut them off.
                Regex regex = new Regex("MaHS=(.*)&amp");
                MatchCollection match = regex.Matches(source);
                if (match.Count > 0)
                {
                    for (int count_match = match.Count, i = 0; i < count_match; i++)
                    {

                        var ID = match[i].Value;
                            var loi = GetLoi(ID);
                            // With Radio_Loi1 only "999" results are deleted. With Radio_Loi2 both
                            // "999" and "Khac" pass the second test, because the first test fails
                            // whenever Radio_Loi1 is not checked.
                            if (loi == "999" && Radio_Loi1.Checked)
                            {
                                Boolean kq = XoaHs(ID);
                                if (kq)
                                {
                                    InfoCount++;
                                    Info.Text = "Info: Đã xóa " + Convert.ToString(InfoCount) + " hồ sơ";
                                    // Pumps pending messages so the new count is painted while the
                                    // loop keeps the UI thread busy.
                                    Application.DoEvents();
                                }

                            }
                            else if (loi != "" && Radio_Loi2.Checked)
                            {
                                Boolean kq = XoaHs(ID);
                                if (kq)
                                {
                                    InfoCount++;
                                    Info.Text = "Info: Đã xóa " + Convert.ToString(InfoCount) + " hồ sơ";
                                    Application.DoEvents();
                                }
                            }
                    }
                    // Blocks the UI thread for five seconds, then presses search so the list
                    // reloads without the deleted records. This only happens when there was at
                    // least one match.
                    System.Threading.Thread.Sleep(5000);
                    browser.GetBrowser().MainFrame.ExecuteJavaScriptAsync("document.getElementById('bt_TimKiem').click()", "about:blank", 1);
                }
            }
            catch (Exception ex)
            {
                Msgbox("Xóa thất bại: " + ex.Message);
            }
        }


        /// <summary>
        /// Fire-and-forget start of getSource2, in the same way showSource starts getSource.
        /// </summary>
        public void showSource2()
        {
#pragma warning disable CS4014
            getSource2();
#pragma warning restore CS4014
        }


        /// <summary>
        /// Unlike getSource, no error check is made, so every matched record gets a delete request,
        /// with a message box after each one and no list refresh at the end.
        /// </summary>
        private async Task getSource2()
        {
            try
            {
                var source = await browser.GetBrowser().MainFrame.GetSourceAsync();
                Regex regex = new Regex("MaHS=(.*)&amp");
                MatchCollection match = regex.Matches(source);
                if (match.Count > 0)
                {
                    for (int count_match = match.Count, i = 0; i < count_match; i++)
                    {

                        var ID = match[i].Value;
                        
                                var kq = XoaHs(ID);
                                if (kq)
                                {

                                    InfoCount++;
                                    Info.Text = "Info: Đã xóa " + Convert.ToString(InfoCount) + " hồ sơ";
                                    Application.DoEvents();
                                        Msgbox("Xóa Thành Công");
                                }
                                else
                                {
                                    Msgbox("Xóa thất bại");
                                }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Msgbox("Xóa thất bại: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns "999" if the record's error popup reports a duplicate, "Khac" if the error grid
        /// has a first row, and "" for no errors or any non-200 status. The duplicate test comes
        /// first, so a response holding both gives "999".
        /// </summary>
        private string GetLoi(string ID)
        {
            // Result blocks until CefSharp has listed all cookies. They are joined as "name=value;
            // " pairs so the request shares the browser session; for cookies a=1 and b=2 the
            // header becomes "a=1; b=2".
            Task<System.Collections.Generic.List<CefSharp.Cookie>> wait = Cef.GetGlobalCookieManager().VisitAllCookiesAsync();
            string cookieHeader = "";
            foreach (Cookie cookie in wait.Result)
            {
                cookieHeader = cookieHeader + cookie.Name + "=" + cookie.Value + "; ";
            }
            WinHttp.WinHttpRequest _Request = new WinHttp.WinHttpRequest();

            // The match value still carries the 5-character "MaHS=" prefix and the 4-character
            // "&amp" suffix, so both are cut off here. For example, "MaHS=123&amp" has length 12,
            // and Substring(5, 3) gives "123". A value shorter than 9 characters throws.
            ID = ID.Substring(5, ID.Length - 9);
            string url = portal + "/DanhSachHSKCB/PopupLoiHSPartial?&DXCallbackName=PopupLoiHS&DXCallbackArgument=c0%3A-1%3B%5Bobject+Object%5D&ID=" + ID + "&windowIndex=-1";

            // The false argument makes the request synchronous, so Send returns only after the
            // response has arrived.
            _Request.Open("POST", url, false);
            // Dropping the last two characters removes the trailing "; ". With no cookies the
            // string is empty, and Substring(0, -2) throws ArgumentOutOfRangeException.
            _Request.SetRequestHeader("Cookie", cookieHeader.Substring(0, cookieHeader.Length - 2));

            _Request.Send(Type.Missing);
            int status = _Request.Status;

            if (status == 200)
            {
                string responseText = _Request.ResponseText;
                if (responseText.Contains("Trùng bản ghi"))
                {
                    return "999";
                }
                else if (responseText.Contains("grvChiTietLoiHS_DXDataRow0"))
                {
                    return "Khac";
                }
            }
            return "";
        }
        /// <summary>
        /// Same status check as GetLoi, but the ID is used exactly as typed into HS_ID, with no
        /// prefix or suffix removed.
        /// </summary>
        private string GetLoi2(string ID)
        {
            Task<System.Collections.Generic.List<CefSharp.Cookie>> wait = Cef.GetGlobalCookieManager().VisitAllCookiesAsync();
            string cookieHeader = "";
            foreach (Cookie cookie in wait.Result)
            {
                cookieHeader = cookieHeader + cookie.Name + "=" + cookie.Value + "; ";
            }
            WinHttp.WinHttpRequest _Request = new WinHttp.WinHttpRequest();

            string url = portal + "/DanhSachHSKCB/PopupLoiHSPartial?&DXCallbackName=PopupLoiHS&DXCallbackArgument=c0%3A-1%3B%5Bobject+Object%5D&ID=" + ID + "&windowIndex=-1";

            _Request.Open("POST", url, false);
            _Request.SetRequestHeader("Cookie", cookieHeader.Substring(0, cookieHeader.Length - 2));

            _Request.Send(Type.Missing);
            int status = _Request.Status;

            if (status == 200)
            {
                string responseText = _Request.ResponseText;
                if (responseText.Contains("Trùng bản ghi"))
                {
                    return "999";
                }
                else if (responseText.Contains("grvChiTietLoiHS_DXDataRow0"))
                {
                    return "Khac";
                }
            }
            return "";
        }
        /// <summary>
        /// Posts a delete for a regex-matched ID after stripping "MaHS=" and "&amp;amp" the same
        /// way GetLoi does. Returns true only for status 200 with "OK" somewhere in the body.
        /// </summary>
        private Boolean XoaHs(string ID)
        {
            Task<System.Collections.Generic.List<CefSharp.Cookie>> wait = Cef.GetGlobalCookieManager().VisitAllCookiesAsync();
            string cookieHeader = "";
            foreach (Cookie cookie in wait.Result)
            {
                cookieHeader = cookieHeader + cookie.Name + "=" + cookie.Value + "; ";
            }
            WinHttp.WinHttpRequest _Request = new WinHttp.WinHttpRequest();

            ID = ID.Substring(5, ID.Length - 9);
            string url = portal + "/DanhSachHSKCB/DeleteHS?Id=" + ID;

            _Request.Open("POST", url, false);
            _Request.SetRequestHeader("Cookie", cookieHeader.Substring(0, cookieHeader.Length - 2));

            _Request.Send(Type.Missing);
            int status = _Request.Status;

            if (status == 200)
            {
                string responseText = _Request.ResponseText;
                if (responseText.Contains("OK"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Delete for an ID typed by the user; the ID goes into the URL unchanged, and success
        /// needs status 200 with "OK" in the body.
        /// </summary>
        private Boolean XoaHs2(string ID)
        {
            Task<System.Collections.Generic.List<CefSharp.Cookie>> wait = Cef.GetGlobalCookieManager().VisitAllCookiesAsync();
            string cookieHeader = "";
            foreach (Cookie cookie in wait.Result)
            {
                cookieHeader = cookieHeader + cookie.Name + "=" + cookie.Value + "; ";
            }
            WinHttp.WinHttpRequest _Request = new WinHttp.WinHttpRequest();

           
            string url = portal + "/DanhSachHSKCB/DeleteHS?Id=" + ID;

            _Request.Open("POST", url, false);
            _Request.SetRequestHeader("Cookie", cookieHeader.Substring(0, cookieHeader.Length - 2));

            _Request.Send(Type.Missing);
            int status = _Request.Status;

            if (status == 200)
            {
                string responseText = _Request.ResponseText;
                if (responseText.Contains("OK"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same dispose-then-shutdown order as the exit menu handler.
        /// </summary>
        private void BrowserForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            browser.Dispose();
            Cef.Shutdown();
        }

        /// <summary>
        /// CheckedChanged fires for the radio being unchecked as well, so the Checked test lets
        /// only the newly chosen size act. Each size handler opens the pager's size popup with
        /// onmousedown and then clicks its item: 20, 50, 100, 200 and 500 use items DXI0 to DXI4 in
        /// that order.
        /// </summary>
        private void radioPage500_CheckedChanged(object sender, EventArgs e)
        {
            if (radioPage500.Checked)
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", "about:blank", 1);
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI4_').click()", "about:blank", 1);

            }
        }

        private void radioPage200_CheckedChanged(object sender, EventArgs e)
        {
            if (radioPage200.Checked)
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", "about:blank", 1);
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI3_').click()", "about:blank", 1);



            }
        }

        private void radioPage100_CheckedChanged(object sender, EventArgs e)
        {
            if (radioPage100.Checked)
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", "about:blank", 1);
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI2_').click()", "about:blank", 1);
            }
        }

        private void radioPage50_CheckedChanged(object sender, EventArgs e)
        {
            if (radioPage50.Checked)
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", "about:blank", 1);
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI1_').click()", "about:blank", 1);
            }
        }

        private void radioPage20_CheckedChanged(object sender, EventArgs e)
        {
            if (radioPage20.Checked)
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSB').onmousedown()", "about:blank", 1);
                browser.GetMainFrame().ExecuteJavaScriptAsync("document.getElementById('gvDanhSachHoSo_DXPagerBottom_PSP_DXI0_').click()", "about:blank", 1);
            }
        }
    }
}
