using Masuit.Tools.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelmeLor.ERP.Util
{
    public static class HttpUtil
    {
        /// <summary>
        /// Posts the body as JSON with the token and returns the reply as JSON.
        /// </summary>
        public static JObject Request(string url, object body, string token, string contentType, int timeout)
        {
            return HttpRequestExtend.PostHttpContent(url, token, JsonConvert.SerializeObject(body), timeout, false, contentType);
        }
    }
}
