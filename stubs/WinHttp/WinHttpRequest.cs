// Stand-in for the WinHTTP COM object WinHttp.WinHttpRequest (stubs/WinHttp): there is no COM here.
// It does real synchronous HTTP through HttpWebRequest, with the members the project calls.
using System.IO;
using System.Net;
using System.Text;

namespace WinHttp
{
    public class WinHttpRequest
    {
        private HttpWebRequest request;

        public int Status { get; private set; }
        public string ResponseText { get; private set; }

        /// <summary>
        /// Only synchronous requests are made: Send returns with the answer.
        /// </summary>
        public void Open(string method, string url, object async = null)
        {
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
        }

        public void SetRequestHeader(string header, string value)
        {
            request.Headers[header] = value;
        }

        /// <summary>
        /// A string body is sent as UTF-8; anything else (Type.Missing) sends none.
        /// </summary>
        public void Send(object body = null)
        {
            var text = body as string;
            if (request.Method != "GET")
            {
                var data = text == null ? new byte[0] : Encoding.UTF8.GetBytes(text);
                request.ContentLength = data.Length;
                using (var stream = request.GetRequestStream()) stream.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(string.IsNullOrEmpty(response.CharacterSet) ? "utf-8" : response.CharacterSet)))
            {
                Status = (int)response.StatusCode;
                ResponseText = reader.ReadToEnd();
            }
        }
    }
}
