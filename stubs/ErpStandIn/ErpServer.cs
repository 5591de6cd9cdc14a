// Stand-in for the ERP server that the extension calls back, on 127.0.0.1 and a port of the caller's.
// Its data folder holds reports.json (the reports in order; a confirmed one is marked there) and
// update.json (the newest version and its address); every post is recorded in posts.log there.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ResourceLookup;

namespace ErpStandIn
{
    public class ErpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataDir;

        public ErpServer(int port, string dataDir)
        {
            this.dataDir = dataDir;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string reply = Answer(context.Request.Url.AbsolutePath, body);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json;charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Answer(string path, string body)
        {
            if (path == "/update")
                return File.ReadAllText(Path.Combine(dataDir, "update.json"));
            string line = path + " " + body;
            Console.WriteLine(line);
            File.AppendAllLines(Path.Combine(dataDir, "posts.log"), new[] { line });
            if (path.EndsWith("/Report/getPrintReport"))
                return NextReport(JObject.Parse(body).Value<int>("Id")).ToString();
            // The confirm and mark-printed paths and the printed reply's key are the program's
            // hidden strings.
            if (path.EndsWith("/" + ResourceTextReader.GetString(6680)))
                return Confirm(JObject.Parse(body).Value<int>("Id")).ToString();
            if (path.EndsWith("/" + ResourceTextReader.GetString(8352)))
                return new JObject { [ResourceTextReader.GetString(6540)] = 200 }.ToString();
            return new JObject { ["status"] = 404, ["data"] = "unknown path " + path }.ToString();
        }

        private JObject NextReport(int id)
        {
            JArray reports = ReadReports();
            int index = reports.Select(r => r.Value<int>("Auto_id")).ToList().IndexOf(id);
            if (index < 0)
                return NoReport(id);
            return new JObject { ["status"] = 200, ["data"] = index + 1 < reports.Count ? reports[index + 1] : JValue.CreateNull() };
        }

        /// <summary>Marks the report with the posted Id confirmed in reports.json.</summary>
        private JObject Confirm(int id)
        {
            JArray reports = ReadReports();
            JToken report = reports.FirstOrDefault(r => r.Value<int>("Auto_id") == id);
            if (report == null)
                return NoReport(id);
            report["Confirmed"] = true;
            File.WriteAllText(ReportsFile, reports.ToString(Formatting.None));
            return new JObject { ["status"] = 200 };
        }

        private string ReportsFile => Path.Combine(dataDir, "reports.json");

        private JArray ReadReports() => JArray.Parse(File.ReadAllText(ReportsFile));

        private static JObject NoReport(int id) => new JObject { ["status"] = 404, ["data"] = "no report " + id };
    }
}
