// Stand-in for the health-insurance portal that the record cleaner works on (stubs/Portal): the real portal can't be had here.
// A small HTTP server on a loopback port with the records of a text file, one "ID state" per line, the state
// being duplicate, error or none. It serves the record list, each record's error popup and its deletion, to a
// session that "/" opened with a cookie.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Portal
{
    public class PortalServer : IDisposable
    {
        private const string SessionCookie = "ASP.NET_SessionId";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> records = new Dictionary<string, string>();
        private readonly HashSet<string> sessions = new HashSet<string>();

        public PortalServer(int port, string recordsFile)
        {
            foreach (var line in File.ReadAllLines(recordsFile).Where(line => line.Trim().Length > 0))
            {
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                records[parts[0]] = parts.Length > 1 ? parts[1] : "none";
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// The IDs still on the portal, in file order.
        /// </summary>
        public IList<string> RecordIds
        {
            get { lock (records) return records.Keys.ToList(); }
        }

        public void Start()
        {
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    lock (records) Answer(context);
                }
            });
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            if (path == "/")
            {
                var session = Guid.NewGuid().ToString("N");
                sessions.Add(session);
                response.AppendHeader("Set-Cookie", SessionCookie + "=" + session + "; path=/");
                response.Redirect("/DashboardXml1");
            }
            else if (request.Cookies[SessionCookie] == null || !sessions.Contains(request.Cookies[SessionCookie].Value))
            {
                response.StatusCode = 401;
                Write(response, "Phiên đăng nhập đã hết hạn");
            }
            else if (path == "/DashboardXml1")
            {
                Write(response, "<html><head><title>Dashboard</title></head><body>Tổng quan</body></html>");
            }
            else if (path == "/DanhSachHSKCB/Index")
            {
                Write(response, ListPage());
            }
            else if (path == "/DanhSachHSKCB/PopupLoiHSPartial" && request.HttpMethod == "POST")
            {
                string state;
                records.TryGetValue(request.QueryString["ID"] ?? "", out state);
                Write(response, state == "duplicate" ? "<div>Lỗi: Trùng bản ghi</div>"
                    : state == "error" ? "<table><tr id=\"grvChiTietLoiHS_DXDataRow0\"><td>Sai mã thẻ</td></tr></table>"
                    : "<table></table>");
            }
            else if (path == "/DanhSachHSKCB/DeleteHS" && request.HttpMethod == "POST")
            {
                var id = request.QueryString["Id"] ?? "";
                Write(response, records.Remove(id) ? "{\"Status\":\"OK\"}" : "{\"Status\":\"NotFound\"}");
            }
            else
            {
                response.StatusCode = 404;
                Write(response, "<html><head><title>Không tìm thấy</title></head></html>");
            }
            response.Close();
        }

        /// <summary>
        /// The elements the program's scripts name are plain elements, since no script runs here.
        /// </summary>
        private string ListPage()
        {
            var page = new StringBuilder("<html><head><title>Danh sách hồ sơ KCB</title></head><body>\n");
            page.Append("<input id=\"cb_TrangThaiHS_I\"/><div id=\"cb_TrangThaiHS_DDD_L_LBI1T0\">Hồ sơ lỗi</div><button id=\"bt_TimKiem\">Tìm kiếm</button>\n<table>\n");
            foreach (var record in records)
            {
                page.Append("<tr><td><a href=\"/DanhSachHSKCB/ChiTiet?\n");
                page.Append("MaHS=" + record.Key + "&amp;\n");
                page.Append("windowIndex=-1\">" + record.Key + "</a></td><td>" + record.Value + "</td></tr>\n");
            }
            page.Append("</table>\n<div id=\"gvDanhSachHoSo_DXPagerBottom_PSB\"></div>\n");
            var sizes = new[] { 20, 50, 100, 200, 500 };
            for (var i = 0; i < sizes.Length; i++)
            {
                page.Append("<div id=\"gvDanhSachHoSo_DXPagerBottom_PSP_DXI" + i + "_\">" + sizes[i] + "</div>\n");
            }
            return page.Append("</body></html>").ToString();
        }

        private static void Write(HttpListenerResponse response, string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            response.ContentType = "text/html; charset=utf-8";
            response.OutputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
