// Stand-in for Masuit.Tools' HTTP helper, which no registry here serves: posts a JSON body with the
// caller's token and returns the reply parsed as JSON.
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Masuit.Tools.Net
{
    public static class HttpRequestExtend
    {
        public static JObject PostHttpContent(string url, string token, string json, int timeout, bool keepAlive,
            string contentType = "application/json;charset=utf-8")
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.Timeout = timeout;
            request.KeepAlive = keepAlive;
            if (!string.IsNullOrEmpty(token))
                request.Headers[HttpRequestHeader.Authorization] = token;
            byte[] body = Encoding.UTF8.GetBytes(json ?? string.Empty);
            using (var stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // A reply with an error status still carries the server's JSON.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return JObject.Parse(reader.ReadToEnd());
        }
    }
}
