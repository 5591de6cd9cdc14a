using System;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CheckUpdate
{
    /// <summary>
    /// Asks the update server, whose address is the UpdateServer setting of the program's .config
    /// file, for the newest version: {"Version": "1.2.0.0", "Url": "address of the update"}.
    /// With no address set there is no update.
    /// </summary>
    public class CheckUpdateUtil
    {
        /// <summary>
        /// True when the server has a version newer than this program's; url is then its address.
        /// </summary>
        public bool Start(ref string url)
        {
            string server = ConfigurationManager.AppSettings["UpdateServer"];
            if (string.IsNullOrWhiteSpace(server))
                return false;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                JObject newest = JObject.Parse(client.DownloadString(server));
                if (new Version(newest.Value<string>("Version")) <= typeof(CheckUpdateUtil).Assembly.GetName().Version)
                    return false;
                url = newest.Value<string>("Url");
                return true;
            }
        }
    }
}
