/*
 * Reports finished printing to a remote service and refreshes report data for a print preview
 * form. PostAndNotify and CheckRemoteStatus build a mark-printed request from ListName, QxcsValue
 * and ExportParameterValue and post it to BaseUrl plus a resource path. When the reply's status is
 * 200, they send a true envelope to the connected WebSocket client. OnReportSaved updates the
 * matching report and redraws it only when it is the grid's current row. Small predicates compare
 * a report or printer value with the logo taken from ReportParams.
 */
using ReportDesign;
using Fleck;
using gregn6Lib;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Compression;
using Masuit.Tools.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Media;
using XtremeSuiteControls;

namespace QuavaLix.ExtensionComponents
{
	public partial class PrintPreviewForm : Form
	{
		#region Methods

        private void PostAndNotify()
        {
            // Any failure in the request, the reply parsing or the socket send is swallowed, so
            // the caller gets no sign that it failed.
            try
            {
                // ListName and ExportParameterValue must both be non-blank, or nothing is posted
                // and no client is notified.
                if (!(string.IsNullOrWhiteSpace(ListName)) && !(string.IsNullOrWhiteSpace(ExportParameterValue)))
                {
                    string url = BaseUrl + GetResourceString(8352);
                    MarkPrintedRequest<string, string, string> request = new MarkPrintedRequest<string, string, string>(ListName, QxcsValue, ExportParameterValue);
                    JObject result = PostJson(url, AccessToken, JsonConvert.SerializeObject(request), 100000, false);

                    JToken code = result[GetResourceString(6540)];
                    // The client is told only when the reply has the status field and it equals
                    // 200; a missing field or any other code leaves it silent.
                    if (code != null && code.Value<int>() == 200)
                    {
                            // Socket is read once into a local, so the null check and Send use the
                            // same reference.
                            IWebSocketConnection socket = Socket;
                            if (socket != null)
                            {
                                socket.Send(JsonConvert.SerializeObject(new MessageEnvelope<bool>(true)));
                            }
                    }
                }
            }
            catch { }
        }

        private void OnReportSaved(string repName, string deviceId)
        {
            ReportFilter filter = new ReportFilter();
            filter.repName = repName;
            // FirstOrDefault yields null when no page matches repName, and the method then changes
            // nothing.
            Report report = ReportPages.FirstOrDefault(filter.MatchesReportLogo);
            if (report == null)
            {
                return;
            }

            UpdateReport(report, deviceId);

            DataGridViewRow row = ReportGrid.CurrentRow;
            object item = row != null ? row.DataBoundItem : null;
            // With no current row the item is null and does not match, so only a visible, updated
            // report is redrawn.
            if (item as Report == report)
            {
                DisplayReport(report);
            }
        }

		bool IsReportAllowed(Report report)
		{
			// The static Equals is true when both values are null or when they compare equal.
			return Equals(GetReportXfLogo(report), GetParamLogo(ReportParams));
		}
		
		bool IsPrinterAllowed(PrinterSetting p)
		{
			return Equals(GetReportName(p), GetParamLogo(ReportParams));
		}

        private void CheckRemoteStatus()
        {
            try
            {
                if (!(string.IsNullOrWhiteSpace(ListName)) && !(string.IsNullOrWhiteSpace(ExportParameterValue)))
                {
                    string url = BaseUrl + GetResourceString(8352);
                    MarkPrintedRequest<string, string, string> request = new MarkPrintedRequest<string, string, string>(ListName, QxcsValue, ExportParameterValue);
                    JObject result = PostJson(url, AccessToken, JsonConvert.SerializeObject(request), 100000, false);

                    JToken code = result[GetResourceString(6540)];
                    if (code != null && code.Value<int>() == 200)
                    {
                            IWebSocketConnection socket = Socket;
                            if (socket != null)
                            {
                                socket.Send(JsonConvert.SerializeObject(new MessageEnvelope<bool>(true)));
                            }
                    }
                }
            }
            catch { }
        }

        bool IsPrinterPermitted(PrinterSetting p)
        {
            return Equals(GetReportName(p), GetParamLogo(ReportParams));
        }

        /// <summary>
        /// Numeric ids are turned into text by the shared resource reader, such as the endpoint
        /// path and the status field name used above.
        /// </summary>
        internal static string GetResourceString(int id)
        {
            return global::ResourceLookup.ResourceTextReader.GetString(id);
        }

		#endregion
	}
}
