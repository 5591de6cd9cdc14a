/*
 * Builds a print preview window and the parameters its report tools need. The constructor stores
 * the caller's data, builds the controls, then passes an encrypted byte payload to LoadReport.
 * LoadReport decrypts that payload with a key from the resource table and sets ReportParams on
 * every path: from the JSON the payload carries, from the bare decrypted text, or from empty
 * values after an exception. Only the JSON path goes on to LoadCompanyInfo, which queries the
 * database and attaches company details to the same ReportParams. BuildMenus reads the permissions
 * string from ReportParams, so it has to run after LoadReport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Fleck;
using Newtonsoft.Json.Linq;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : Form
    {
        /// <summary>
        /// Set from the resource table in the constructor, before LoadReport passes it to
        /// RsaDecrypt.
        /// </summary>
        private string cipherKey;
        /// <summary>
        /// Both tables start as the same DataTable reference. LoadReport hands sourceData to the
        /// design parameters.
        /// </summary>
        private DataTable ReportData;
        private DataTable sourceData;
        /// <summary>
        /// LoadReport reads the first entry, if there is one, as a fallback for the default report
        /// name.
        /// </summary>
        private List<Report> ReportPages;
        private gregn6Lib.GridppReport GridReport;    // 报表控件
        private int SelectedIndex;
        /// <summary>
        /// Static, so every instance of this form shares one PrintDocument.
        /// </summary>
        private static PrintDocument printDocument = new PrintDocument();
        private PrinterSetting CurrentPrinterSetting;
        private string ListName;
        private string QxcsValue;
        private string ExportParameterValue;
        private string BaseUrl;
        private string AccessToken;
        private JObject QueryDate;
        private JObject PriceInfo;
        /// <summary>
        /// LoadReport assigns this on every path, including after an exception, so later readers
        /// such as BuildMenus and LoadCompanyInfo find it set.
        /// </summary>
        private ReportDesign.ParamData ReportParams;
        private string[] CompanyFields;
        private ReportDesign.ReportDesignForm reportDesignForm;
        private IWebSocketConnection Socket;
        private bool IsPrint;
        private JObject UserInfo;
        private ContextMenu GridContextMenu;
        /// <summary>
        /// Its three items share OnExportRequested and are told apart by menu tags 0, 1 and 2.
        /// </summary>
        private ContextMenu ExportMenu;
        private ContextMenu DesignMenu;

        /// <summary>
        /// 报表名称
        /// </summary>
        public string ReportExportName;

        /// <summary>
        /// Holds the staticRemark dictionary passed to the constructor.
        /// </summary>
        private Dictionary<string, string> DisplayNameMap;

        public string ReportType;

        /// <summary>
        /// Fourteen entries, each filled from the resource table in the constructor.
        /// </summary>
        private string[] ZoomChoices;

        private System.ComponentModel.IContainer components;
        private GroupBox SettingsGroup;
        private Label TitleLabel;
        private Label NameLabel;
        private Label CodeLabel;
        private TextBox RightOffsetTextBox;
        private TextBox DownOffsetTextBox;
        private AxXtremeSuiteControls.AxPushButton PrintButton;
        private AxXtremeSuiteControls.AxPushButton ZoomInButton;
        private AxXtremeSuiteControls.AxPushButton ZoomOutButton;
        private AxXtremeSuiteControls.AxComboBox ZoomComboBox;
        private AxXtremeSuiteControls.AxPushButton PreviousPageButton;
        private AxXtremeSuiteControls.AxFlatEdit FlatEditBox;
        private AxXtremeSuiteControls.AxPushButton NextPageButton;
        private AxXtremeSuiteControls.AxPushButton ToolsButton;
        private AxXtremeSuiteControls.AxPushButton StyleButton;
        private AxXtremeSuiteControls.AxPushButton ExportButton;
        private AxXtremeSuiteControls.AxComboBox PrinterCombo;
        private AxXtremeSuiteControls.AxPushButton SaveSettingsButton;
        private AxXtremeSuiteControls.AxPushButton CancelSettingsButton;
        private Axgregn6Lib.AxGRPrintViewer PrintViewer;
        private Label StatusLabel;
        private AxXtremeCommandBars.AxImageManager ImageManager;
        private AxXtremeSuiteControls.AxPushButton NotifyButton;
        private DataGridView ReportGrid;
        private AxXtremeSuiteControls.AxComboBox PriceModeCombo;
        private DataGridViewTextBoxColumn ValueColumn;

        /// <summary>
        /// Fields are assigned before InitializeComponent, and LoadReport runs last. UserInfo and
        /// the cipher key must already be set at that point because LoadReport reads both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrintPreviewForm(
            string listName,string qxcs, string value,
            string urlPrefix, DataTable dt, List<Report> reportList, string token,
            JObject queryDate, JObject userInfo, JObject priceInfo, byte[] strText, Dictionary<string, string> staticRemark,
            IWebSocketConnection socket, bool isPrint = false
        )
        {
            this.cipherKey = GetResourceString(924);
            // Eight column names. LoadCompanyInfo reads a result row by the same resource ids.
            this.CompanyFields = new string[]
            {
                GetResourceString(4396), GetResourceString(4414), GetResourceString(4428), GetResourceString(4442),
                GetResourceString(4460), GetResourceString(4478), GetResourceString(4498), GetResourceString(4516)
            };
            this.ReportExportName = string.Empty;
            this.ReportType = string.Empty;
            this.ZoomChoices = new string[]
            {
                GetResourceString(4534), GetResourceString(4544), GetResourceString(4554), GetResourceString(4564),
                GetResourceString(4576), GetResourceString(4588), GetResourceString(4600), GetResourceString(4612),
                GetResourceString(4624), GetResourceString(4636), GetResourceString(4648), GetResourceString(4660),
                GetResourceString(4684), GetResourceString(4710)
            };

            this.ListName = listName;
            this.QxcsValue = qxcs;
            this.ExportParameterValue = value;
            this.BaseUrl = urlPrefix;
            this.AccessToken = token;
            // A chained assignment, so ReportData and sourceData refer to one table.
            this.ReportData = this.sourceData = dt;
            this.ReportPages = reportList;
            this.QueryDate = queryDate;
            this.UserInfo = userInfo;
            this.IsPrint = isPrint;
            this.PriceInfo = priceInfo;
            this.DisplayNameMap = staticRemark;
            this.Socket = socket;

            InitializeComponent();

            this.LoadReport(strText);
        }

        /// <summary>
        /// Sets ReportParams on each of three paths. Valid JSON gives full parameters plus company
        /// info. Blank or unmarked text gives a connection string and empty permissions. An
        /// exception gives empty values and a message box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadReport(byte[] e)
        {
            try
            {
                // The first attempt reads the raw bytes as UTF-8 text and decrypts that.
                string strText = RsaDecrypt(GetEncodedString(GetUtf8Encoding(), e), this.cipherKey);
                if (IsNullOrBlank(strText))
                {
                    // Used only when the first result is blank. The same bytes are Base64-encoded
                    // and decrypted again.
                    strText = RsaDecrypt(ToBase64(e), this.cipherKey);
                }
                // Text that is still blank, or lacks the expected leading marker, is not parsed.
                // The text itself, possibly empty, becomes the connection string, and permissions
                // stay empty, so BuildMenus later withholds design rights.
                if (IsNullOrBlank(strText) || !StartsWithText(strText, GetResourceString(4734)))
                {
                    var paramData = new ReportDesign.ParamData();
                    SetConnectionString(paramData, strText);
                    SetPermissions(paramData, string.Empty);
                    // A user counts as a system user only when UserInfo exists and one of its
                    // properties equals a fixed resource value. A null UserInfo gives false.
                    SetIsSystem(paramData, this.UserInfo != null && AreStringsEqual(GetJsonProperty(this.UserInfo, GetResourceString(4740))?.ToObject<string>(), GetResourceString(4754)));
                    this.ReportParams = paramData;
                    return;
                }

                JObject json = ParseJson(strText);
                // This nested object supplies the OSS key id and secret set below.
                var bmxx = (JObject)GetJsonProperty(json, GetResourceString(4766));
                // Null when the list is empty. It is only used through ?. below, so an empty list
                // leaves the fallback chain at string.Empty.
                var report = this.ReportPages.FirstOrDefault();
                {
                    var paramData = new ReportDesign.ParamData();
                    // The connection string is the ODBC driver name, a separator and a JSON value
                    // joined together. LoadCompanyInfo later cuts the text at that separator
                    // again.
                    SetConnectionString(paramData, ConcatThree(StaticData.OdbcDriverName, GetResourceString(4784), GetJsonProperty(json, GetResourceString(4790)).Value<string>()));
                    // The name comes from the JSON value if present, then from the first report's
                    // Xf_logo, then from an empty string.
                    SetDefaultRepName(paramData, GetJsonProperty(json, GetResourceString(4826))?.Value<string>() ?? report?.Xf_logo ?? string.Empty);
                    SetPermissions(paramData, GetJsonProperty(json, GetResourceString(4858)).Value<string>());
                    SetListName(paramData, GetJsonProperty(json, GetResourceString(4884)).Value<string>());
                    SetDataList(paramData, this.sourceData);
                    SetOssAccessKeyId(paramData, GetJsonProperty(bmxx, GetResourceString(4904)).Value<string>());
                    SetOssAccessKeySecret(paramData, GetJsonProperty(bmxx, GetResourceString(4936)).Value<string>());
                    // The object name prefix is a fixed resource prefix followed by a JSON value.
                    SetOssObjectNamePrefix(paramData, ConcatStrings(GetResourceString(4976), GetJsonProperty(json, GetResourceString(5038)).Value<string>()));
                    SetIsSystem(paramData, this.UserInfo != null && AreStringsEqual(GetJsonProperty(this.UserInfo, GetResourceString(4740))?.ToObject<string>(), GetResourceString(4754)));
                    this.ReportParams = paramData;
                }
                // Reached only on the JSON path, so the other two paths never query company data.
                this.LoadCompanyInfo();
            }
            catch(Exception ex)
            {
                // The error message is shown first. A fresh ParamData then replaces ReportParams,
                // even if the JSON path had already assigned it before the exception.
                ShowMessage(GetExceptionMessage(ex));
                var paramData = new ReportDesign.ParamData();
                SetConnectionString(paramData, string.Empty);
                SetPermissions(paramData, string.Empty);
                SetIsSystem(paramData, this.UserInfo != null && AreStringsEqual(GetJsonProperty(this.UserInfo, GetResourceString(4740))?.ToObject<string>(), GetResourceString(4754)));
                this.ReportParams = paramData;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleCloseClick(object sender, EventArgs e)
        {
            // Only clears the form's top-most flag. The shown method does not close the form.
            SetTopMost(this, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildMenus()
        {
            // Upload and confirm items make up the grid's context menu.
            MenuItem uploadItem = new MenuItem(GetResourceString(5096), new System.EventHandler(UploadReport));
            MenuItem confirmItem = new MenuItem(GetResourceString(5114), new System.EventHandler(ConfirmReport));
            // Confirm stays in the menu but is hidden for anyone who fails the system-user test
            // used in LoadReport.
            if (this.UserInfo == null || AreStringsDifferent(GetJsonProperty(this.UserInfo, GetResourceString(4740))?.ToObject<string>(), GetResourceString(4754)))
            {
                SetMenuItemVisible(confirmItem, false);
            }
            this.GridContextMenu = new System.Windows.Forms.ContextMenu(new MenuItem[] { uploadItem, confirmItem });

            // All three export items call one handler. The tag set on each item tells it which
            // format to use.
            MenuItem excelItem = new MenuItem(GetResourceString(5128), new System.EventHandler(OnExportRequested));
            SetMenuTag(excelItem, 0);
            MenuItem pdfItem = new MenuItem(GetResourceString(5146), new System.EventHandler(OnExportRequested));
            SetMenuTag(pdfItem, 1);
            MenuItem imageItem = new MenuItem(GetResourceString(5160), new System.EventHandler(OnExportRequested));
            SetMenuTag(imageItem, 2);
            this.ExportMenu = new System.Windows.Forms.ContextMenu(new MenuItem[] { excelItem, pdfItem, imageItem });

            var permissions = GetPermissions(this.ReportParams);
            // Permissions are a string of flags, and position 9 (the tenth character) must be '1'.
            // A string of nine characters or fewer, including the empty one from the fallback
            // paths, counts as denied, and DesignMenu then stays null.
            if (GetStringLength(permissions) <= 9 || GetCharAt(permissions, 9) != '1')
            {
                // Without design rights the style button keeps the normal push style, and the
                // method returns before any design item is created.
                SetButtonStyle(StyleButton, XtremeSuiteControls.PushButtonStyle.xtpButtonNormal);
                return;
            }

            MenuItem designItem = new MenuItem(GetResourceString(5172), new System.EventHandler(OnDesignReportClick));
            this.DesignMenu = new System.Windows.Forms.ContextMenu();
            AddMenuItem(GetMenuItems(this.DesignMenu), designItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializePrinterList()
        {
            try
            {
                // Printer names are read as strings, and any entry that is not a string is dropped
                // by OfType.
                string[] printers = GetInstalledPrinters().OfType<string>().ToArray();
                string[] distinctPrinters = new string[printers.Length];
                for (int i = 0; i < printers.Length; i++)
                {
                    if (!distinctPrinters.Contains(printers[i]))
                    {
                        distinctPrinters[i] = printers[i];
                    }
                }
                foreach (var printerName in distinctPrinters)
                {
                    AddComboItem(this.PrinterCombo, printerName);
                }

                // A mouse-down on the preview viewer runs the same tool-hiding logic as the button
                // handlers below.
                AddViewerMouseDownHandler(this.PrintViewer, new Axgregn6Lib._IGRPrintViewerEvents_MouseDownEventHandler(this.HideToolsOnViewerMouseDown));

                // this.Controls lists only the form's direct children. Controls nested in
                // containers such as SettingsGroup are not visited.
                foreach (Control control in this.Controls)
                {
                    // ToolsButton is deliberately left without the shared mouse handler.
                    if (control == ToolsButton) continue;

                    // Only controls that derive from Button get the handler.
                    if (control is Button)
                    {
                        AddControlMouseDownHandler(control, new MouseEventHandler(this.HideToolsOnMouseDown));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the printer list or the mouse handlers part set up, so it
                // is reported.
                ShowMessage(GetExceptionMessage(ex));
            }
        }

        /// <summary>
        /// Returns at once if company info is already attached, so repeated calls do not query
        /// again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCompanyInfo()
        {
            if (GetCompanyInfo(this.ReportParams) != null)
            {
                return;
            }

            string connectionString = GetConnectionString(this.ReportParams);
            // The prefix test ignores case. When it matches, everything up to the separator is cut
            // off, leaving a plain SQL connection string.
            if (StartsWithCulture(connectionString, GetResourceString(5188), StringComparison.OrdinalIgnoreCase))
            {
                int index = IndexOfText(connectionString, GetResourceString(4784));
                if (index != -1)
                {
                    // index + 1 skips exactly one character at the match. With the separator at
                    // index 10, text from index 11 on is kept, and leading or trailing spaces and
                    // semicolons are trimmed.
                    connectionString = TrimChars(SubstringFrom(connectionString, index + 1), new char[] { ' ', ';' });
                }
            }

            DataTable table = new DataTable();
            try
            {
                // The using block disposes the adapter. FillTable fills the table with the query's
                // rows.
                using (var adapter = new SqlDataAdapter(GetResourceString(5208), connectionString))
                    FillTable(adapter, table);
            }
            catch (Exception ex)
            {
                // A failed query is reported and leaves the table empty, so the check below then
                // returns without attaching anything.
                ShowMessageWithOptions(GetExceptionMessage(ex), GetResourceString(5626), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // With no rows nothing is attached, so company info stays null and a later call will
            // query again.
            if (GetCount(table.Rows) <= 0)
            {
                return;
            }

            // Only the first row is used, and any further rows are ignored.
            var row = GetRowAt(table.Rows, 0);
            var companyInfo = new ReportDesign.CompanyInfo();
            // A non-string value, such as DBNull, becomes an empty string. These columns use the
            // same resource ids as CompanyFields.
            SetCompanyName(companyInfo, GetRowValue(row, GetResourceString(4396)) as string ?? string.Empty);
            SetCompanyPhone(companyInfo, GetRowValue(row, GetResourceString(4414)) as string ?? string.Empty);
            SetCompanyFax(companyInfo, GetRowValue(row, GetResourceString(4428)) as string ?? string.Empty);
            SetCompanyWebsite(companyInfo, GetRowValue(row, GetResourceString(4442)) as string ?? string.Empty);
            SetCompanyShortName(companyInfo, GetRowValue(row, GetResourceString(4460)) as string ?? string.Empty);
            SetCompanyEmail(companyInfo, GetRowValue(row, GetResourceString(4478)) as string ?? string.Empty);
            SetCompanyFullName(companyInfo, GetRowValue(row, GetResourceString(4498)) as string ?? string.Empty);
            SetCompanyAbbreviation(companyInfo, GetRowValue(row, GetResourceString(4516)) as string ?? string.Empty);
            // The logo has no fallback. A value that is not a byte array, such as DBNull, becomes
            // null.
            SetCompanyLogo(companyInfo, GetRowValue(row, GetResourceString(5638)) as byte[]);
            // Attaches the result to the shared parameters, which also makes the early-return
            // check at the top of this method true from then on.
            SetCompanyInfo(this.ReportParams, companyInfo);
        }
    }
}
