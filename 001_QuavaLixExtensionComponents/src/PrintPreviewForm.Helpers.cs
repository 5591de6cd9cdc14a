/*
 * Runs the print preview form's report lifecycle and supplies many one-line helpers. InitPrintView
 * builds the menus and printer list and sets up the preview, then either shows the form or prints
 * with no dialog and disposes it. DisplayReport puts a fresh report object in the viewer for each
 * report and wires its data, text, field and export events. FillReportRecords blanks price and
 * amount columns before the data reaches the report. Most other members forward one property read,
 * write or library call, and the nested classes hold captured values for filters, export-name
 * substitution and small immutable value objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Axgregn6Lib;
using AxXtremeSuiteControls;
using gregn6Lib;
using Masuit.Tools.Net;
using Masuit.Tools.Security;
using Newtonsoft.Json.Linq;
using ReportDesign;
using XtremeSuiteControls;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : Form
    {
        // Price and amount field names, as ApplyFieldValue tells them apart.
        private static readonly int[] PriceFieldIds = { 6006, 6018, 6030, 6044, 6058, 6072 };
        /// <summary>
        /// FillReportRecords passes each id through GetResourceString and compares the result with
        /// lower-cased column names using a case-sensitive Contains. A resolved name with any
        /// upper-case letter therefore never hides a column.
        /// </summary>
        private static readonly int[] AmountFieldIds = { 6086, 6100, 6116, 6132, 6152, 6174 };

        /// <summary>
        /// Builds the menus, lists the printers and shows the first report; then prints it directly
        /// or shows the preview.
        /// </summary>
        public void InitPrintView()
        {
            BuildMenus();
            InitializePrinterList();
            SetupPreview();
            // IsPrint false leaves the form alive as a visible preview. IsPrint true prints at
            // once and then disposes the form.
            if (!IsPrint)
            {
                Show();
                return;
            }
            // A direct print tells the ERP server, and through it the page, once the print ends.
            if (GridReport != null)
            {
                // The handler is attached before Print is called, so the PrintEnd of this print
                // reaches PostAndNotify. The false argument skips the print dialog.
                GridReport.PrintEnd += PostAndNotify;
                GridReport.Print(false);
            }
            // This runs even when GridReport is null, so a direct print with no report just closes
            // the form.
            Dispose();
        }

        /// <summary>
        /// Loads the report's template and data into a new report and shows it; a null report
        /// leaves the viewer empty.
        /// </summary>
        private void DisplayReport(Report report)
        {
            // The viewer is stopped before its report is replaced. Each call creates a new report
            // object, so handlers attached to a previous report are not carried over.
            PrintViewer.Stop();
            GridReport = new GridppReportClass();
            // The viewer gets the new empty report before the null check, so a null report clears
            // the viewer instead of leaving the old pages.
            PrintViewer.Report = GridReport;
            if (report == null)
                return;
            ApplyPrinterSetting(report);
            // The report argument only feeds ApplyPrinterSetting here; the template file always
            // comes from ReportParams.ReportPath.
            GridReport.LoadFromFile(ReportParams.ReportPath);
            // The handlers are attached before PrintViewer.Start, so record fetching and the text,
            // field and export hooks are in place when the viewer starts.
            GridReport.FetchRecord += RefreshReportData;
            GridReport.TextBoxGetDisplayText += FillTextFields;
            GridReport.FieldGetDisplayText += ApplyFieldValue;
            GridReport.ExportBegin += ApplyExportOption;
            PrintViewer.Start();
        }

        private void OnPrintButtonClick(object sender, EventArgs e)
        {
            // With no report loaded, the button does nothing and nothing is posted.
            if (GridReport == null)
                return;
            GridReport.Print(true);
            // Unlike the direct-print path, which waits for PrintEnd, PostAndNotify runs as soon
            // as Print(true) returns.
            PostAndNotify();
        }

        /// <summary>
        /// Notes on the report the device that its template was last saved on.
        /// </summary>
        private static void UpdateReport(Report report, string deviceId)
        {
            report.Pic = deviceId;
        }

        /// <summary>
        /// Feeds the rows to the report. Display mode 1 leaves the prices blank, mode 2 the prices
        /// and the amounts.
        /// </summary>
        private static void FillReportRecords(GridppReport report, DataTable table, int mode)
        {
            // Mode 0 or below hides nothing. Mode 1 adds the six price names. Mode 2 or above adds
            // those plus the six amount names, twelve in all.
            var hidden = new List<string>();
            if (mode >= 1)
                hidden.AddRange(PriceFieldIds.Select(GetResourceString));
            if (mode >= 2)
                hidden.AddRange(AmountFieldIds.Select(GetResourceString));
            foreach (DataColumn column in table.Columns)
            {
                if (!hidden.Contains(column.ColumnName.ToLower()))
                    continue;
                // Matching columns are set to DBNull in every row of the caller's own table, which
                // is changed in place. An empty table has no rows to clear and is loaded as is.
                foreach (DataRow row in table.Rows)
                    row[column] = DBNull.Value;
            }
            // Blanking finishes before LoadData, so the report never receives the hidden values.
            report.LoadData(table);
        }

        private static JObject PostJson(string url, string token, string json, int timeout, bool keepAlive) => HttpRequestExtend.PostHttpContent(url, token, json, timeout, keepAlive);

        private static int GetComboListIndex(AxComboBox comboBox) => comboBox.ListIndex;
        private static void AddComboItem(AxComboBox comboBox, string text) => comboBox.AddItem(text);
        private static void SetButtonStyle(AxPushButton button, PushButtonStyle style) => button.Style = style;
        private static void AddControlMouseDownHandler(Control control, MouseEventHandler handler) => control.MouseDown += handler;
        private static void AddViewerMouseDownHandler(AxGRPrintViewer viewer, _IGRPrintViewerEvents_MouseDownEventHandler handler) => viewer.MouseDownEvent += handler;
        private static int GetViewerZoomPercent(AxGRPrintViewer viewer) => viewer.ZoomPercent;
        private static void SetViewerZoomPercent(AxGRPrintViewer viewer, int percent) => viewer.ZoomPercent = percent;
        private static int GetViewerCurrentPageNo(AxGRPrintViewer viewer) => viewer.CurrentPageNo;
        private static int GetViewerPageCount(AxGRPrintViewer viewer) => viewer.PageCount;
        private static void GoToNextPage(AxGRPrintViewer viewer) => viewer.NextPage();
        private static void GoToPriorPage(AxGRPrintViewer viewer) => viewer.PriorPage();
        private static void SetViewerToolControlType(AxGRPrintViewer viewer, GRToolControlType type) => viewer.ToolControlType = type;
        private static string GetTextBoxName(IGRTextBox textBox) => textBox.Name;
        private static string GetTextBoxDisplayScript(IGRTextBox textBox) => textBox.DisplayScript;
        private static string GetTextBoxDisplayText(IGRTextBox textBox) => textBox.DisplayText;
        private static void SetTextBoxDisplayText(IGRTextBox textBox, string text) => textBox.DisplayText = text;
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        private static IGRExportOption GetExportSetting(IGRExportOption option) => option;
        // The preview exports straight into the named file, with no options dialog.
        private static void ApplyExportSetting(IGRExportOption option) => option.ShowOptionDlg = false;
        private static void SetMenuItemVisible(MenuItem item, bool visible) => item.Visible = visible;
        private static void SetMenuTag(MenuItem item, int tag) => item.Tag = tag;
        private static Menu.MenuItemCollection GetMenuItems(Menu menu) => menu.MenuItems;
        private static void AddMenuItem(Menu.MenuItemCollection items, MenuItem item) => items.Add(item);
        private static void SetTopMost(Form form, bool topMost) => form.TopMost = topMost;
        private static PrinterSettings.StringCollection GetInstalledPrinters() => PrinterSettings.InstalledPrinters;
        private static void ShowMessage(string text) => MessageBox.Show(text);
        private static void ShowMessageWithOptions(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        private static string GetExceptionMessage(Exception ex) => ex.Message;
        private static Encoding GetUtf8Encoding() => Encoding.UTF8;
        private static string GetEncodedString(Encoding encoding, byte[] bytes) => encoding.GetString(bytes);
        private static string ToBase64(byte[] bytes) => Convert.ToBase64String(bytes);
        private static string RsaDecrypt(string text, string key) => RsaCrypt.RSADecrypt(text, key);
        private static bool IsNullOrBlank(string text) => string.IsNullOrWhiteSpace(text);
        /// <summary>
        /// StartsWith without a comparison argument uses current-culture rules; StartsWithCulture
        /// lets the caller choose the comparison.
        /// </summary>
        private static bool StartsWithText(string text, string prefix) => text.StartsWith(prefix);
        private static bool StartsWithCulture(string text, string prefix, StringComparison comparison) => text.StartsWith(prefix, comparison);
        /// <summary>
        /// IndexOf(string) is culture-sensitive and returns -1 when the value is absent. Passing
        /// that -1 on to SubstringFrom throws ArgumentOutOfRangeException, as does any start
        /// greater than the length.
        /// </summary>
        private static int IndexOfText(string text, string value) => text.IndexOf(value);
        private static string SubstringFrom(string text, int start) => text.Substring(start);
        private static string TrimChars(string text, char[] chars) => text.Trim(chars);
        private static int GetStringLength(string text) => text.Length;
        private static char GetCharAt(string text, int index) => text[index];
        private static string ConcatStrings(string first, string second) => string.Concat(first, second);
        private static string ConcatThree(string first, string second, string third) => string.Concat(first, second, third);
        /// <summary>
        /// The == and != operators on strings compare by ordinal value and accept nulls: two nulls
        /// are equal, and null differs from "".
        /// </summary>
        private static bool AreStringsEqual(string first, string second) => first == second;
        private static bool AreStringsDifferent(string first, string second) => first != second;
        private static JObject ParseJson(string text) => JObject.Parse(text);
        /// <summary>
        /// The JObject indexer returns null for a missing property instead of throwing, so callers
        /// must check before using the token.
        /// </summary>
        private static JToken GetJsonProperty(JObject json, string name) => json[name];
        private static void FillTable(SqlDataAdapter adapter, DataTable table) => adapter.Fill(table);
        private static int GetCount(DataRowCollection rows) => rows.Count;
        /// <summary>
        /// Throws IndexOutOfRangeException for an index outside 0 to Count minus 1.
        /// </summary>
        private static DataRow GetRowAt(DataRowCollection rows, int index) => rows[index];
        private static object GetRowValue(DataRow row, string column) => row[column];
        private static string GetReportName(PrinterSetting setting) => setting.ReportName;
        private static string GetReportXfLogo(Report report) => report.Xf_logo;
        /// <summary>
        /// Reads DefaultRepName, the same property SetDefaultRepName writes.
        /// </summary>
        private static string GetParamLogo(ParamData paramData) => paramData.DefaultRepName;
        private static void SetDefaultRepName(ParamData paramData, string name) => paramData.DefaultRepName = name;
        private static string GetConnectionString(ParamData paramData) => paramData.ConnectionString;
        private static void SetConnectionString(ParamData paramData, string connectionString) => paramData.ConnectionString = connectionString;
        private static string GetPermissions(ParamData paramData) => paramData.Permissions;
        private static void SetPermissions(ParamData paramData, string permissions) => paramData.Permissions = permissions;
        private static void SetIsSystem(ParamData paramData, bool isSystem) => paramData.IsSystem = isSystem;
        private static void SetListName(ParamData paramData, string listName) => paramData.ListName = listName;
        private static void SetDataList(ParamData paramData, DataTable table) => paramData.DataList = table;
        private static void SetOssAccessKeyId(ParamData paramData, string value) => paramData.OssAccessKeyId = value;
        private static void SetOssAccessKeySecret(ParamData paramData, string value) => paramData.OssAccessKeySecret = value;
        private static void SetOssObjectNamePrefix(ParamData paramData, string value) => paramData.OssObjectNamePrefix = value;
        private static string GetTemplateFileName(ParamData paramData) => paramData.TemplateFileName;
        private static bool CanEditAllTemplates(ParamData paramData) => paramData.CanEditAllTemplates;
        private static IEnumerable<string> GetLockedTemplateNames(ParamData paramData) => paramData.LockedTemplateNames;
        private static CompanyInfo GetCompanyInfo(ParamData paramData) => paramData.CompanyInfo;
        private static void SetCompanyInfo(ParamData paramData, CompanyInfo companyInfo) => paramData.CompanyInfo = companyInfo;
        private static void SetCompanyName(CompanyInfo info, string value) => info.Name = value;
        private static void SetCompanyPhone(CompanyInfo info, string value) => info.Phone = value;
        private static void SetCompanyFax(CompanyInfo info, string value) => info.Fax = value;
        private static void SetCompanyWebsite(CompanyInfo info, string value) => info.Website = value;
        private static void SetCompanyShortName(CompanyInfo info, string value) => info.ShortName = value;
        private static void SetCompanyEmail(CompanyInfo info, string value) => info.Email = value;
        private static void SetCompanyFullName(CompanyInfo info, string value) => info.FullName = value;
        private static void SetCompanyAbbreviation(CompanyInfo info, string value) => info.Abbreviation = value;
        private static void SetCompanyLogo(CompanyInfo info, byte[] value) => info.Logo = value;
        /// <summary>
        /// Each getter below casts its object argument to CompanyInfo. Any other type throws
        /// InvalidCastException, and null passes the cast but throws NullReferenceException on the
        /// property read.
        /// </summary>
        private static string GetCompanyAddress(object info) => ((CompanyInfo)info).Name;
        private static string GetCompanyPhone(object info) => ((CompanyInfo)info).Phone;
        private static string GetCompanyFax(object info) => ((CompanyInfo)info).Fax;
        private static string GetCompanyWebsite(object info) => ((CompanyInfo)info).Website;
        private static string GetCompanyEnglishShortName(object info) => ((CompanyInfo)info).ShortName;
        private static string GetCompanyEmail(object info) => ((CompanyInfo)info).Email;
        private static string GetCompanyChineseFullName(object info) => ((CompanyInfo)info).FullName;
        private static string GetCompanyChineseShortName(object info) => ((CompanyInfo)info).Abbreviation;

        /// <summary>
        /// Puts the first row's value of a field in place of {field} in the owner's export name.
        /// </summary>
        private sealed class ExportItem
        {
            /// <summary>
            /// Both fields must be set before BuildExportName runs, or it throws
            /// NullReferenceException.
            /// </summary>
            public PrintPreviewForm OwnerForm;
            public DataRow row;

            public void BuildExportName(string name)
            {
                // Replace swaps every occurrence. For example, "Order_{billno}" with row["billno"]
                // = "SO001" becomes "Order_SO001". A DBNull value turns into "" through
                // Convert.ToString, and a missing column makes row[name] throw ArgumentException.
                OwnerForm.ReportExportName = OwnerForm.ReportExportName.Replace("{" + name + "}", Convert.ToString(row[name]));
            }
        }

        private sealed class DisplayTextFilter
        {
            public string displayText;

            /// <summary>
            /// Contains is ordinal and case-sensitive, so "Qty" does not match "qty". A null
            /// displayText throws NullReferenceException.
            /// </summary>
            public bool MatchesDisplayText(string field) => displayText.Contains(field);
        }

        private sealed class ReportFilter
        {
            public string repName;

            /// <summary>
            /// An exact string equality: a report matches only when Xf_logo equals repName
            /// character for character, and two nulls also match.
            /// </summary>
            public bool MatchesReportLogo(Report report) => report.Xf_logo == repName;
        }

        /// <summary>
        /// Immutable holder whose three values are fixed by the constructor and exposed through
        /// get-only properties.
        /// </summary>
        private sealed class MarkPrintedRequest<T1, T2, T3>
        {
            public MarkPrintedRequest(T1 listName, T2 qxcs, T3 value)
            {
                ListName = listName;
                Qxcs = qxcs;
                Value = value;
            }

            public T1 ListName { get; }
            public T2 Qxcs { get; }
            public T3 Value { get; }
        }

        /// <summary>
        /// Immutable holder for a single Success value, fixed by the constructor.
        /// </summary>
        private sealed class MessageEnvelope<T>
        {
            public MessageEnvelope(T success)
            {
                Success = success;
            }

            public T Success { get; }
        }
    }
}
