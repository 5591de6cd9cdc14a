/*
 * A hidden form starts a WebSocket server once it is shown and turns each incoming JSON message
 * into window actions, with a "status" value choosing between a test window, a design window and
 * print previews. Messages arrive on socket threads, so each window step is passed to the form's
 * own thread with Invoke. The design window and the non-print preview window are kept in fields,
 * and a new request closes and disposes the old one first. Any failure while handling a message is
 * appended to a daily log file under the program's base directory, with the token masked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Fleck;
using FormDesign;
using Newtonsoft.Json.Linq;

namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// 插件
    /// </summary>
    public partial class RunForm:Form
    {
        /// <summary>
        /// Latest design window; InitData closes it and puts a new one in its place.
        /// </summary>
        private MainFormDesign designForm;
        /// <summary>
        /// Only the non-print branch of GetData stores its window here; windows made for direct
        /// printing are not kept.
        /// </summary>
        private PrintPreviewForm previewForm;
        public RunForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示窗体事件
        /// </summary>
        private void RunForm_Shown(object sender, EventArgs e)
        {
            // The designer starts the form minimized at opacity 0, so it is not seen before Hide;
            // opacity is set back only after hiding.
            Hide();
            this.Opacity = 1;

            // Started from Shown, so the window handle exists before any socket handler calls
            // Invoke.
            StartWebSocket();
        }

        /// <summary>
        /// 开启web socket
        /// </summary>
        private void StartWebSocket()
        {
            try
            {
                FleckLog.Level = LogLevel.Info;
                var server =new WebSocketServer(APPConst._socketUrl,true);
                server.Start(OnSocketOpen);

            }
            catch (Exception e)
            {
                // The program is hidden, so a server that cannot start is told in a message box.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 接收web socket数据
        /// </summary>
        private void ProcessMessage(string message, IWebSocketConnection socket)
        {
            try
            {
                // Runs on the form's thread for every message, before the message is parsed.
                Invoke(new MethodInvoker(VersionUpdateHelper.StartUpdate));
                //处理版本更新操作！
                var json = JObject.Parse(message);
                // A missing or null status becomes -1, so {} opens the test window; {"status":1}
                // goes to GetData; any other number does nothing.
                switch (json["status"]?.ToObject<int>() ?? -1)
                {
                    case -1:
                        Invoke(new MethodInvoker(() => new TestForm().Show()));
                        break;
                    //连接后初始化打印数据（预览按钮的状态）
                    case 0:
                        InitData(json);
                        break;
                    //打开打印预览窗口
                    case 1:
                        GetData(json, socket);
                        break;
                }

            }
            catch (Exception e)
            {
                //写日志
                var logFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);
                // The file name is the current day in yyyy-MM-dd form, so each day's errors go to
                // one file.
                File.AppendAllLines(Path.Combine(logFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".txt"),
                    new string[]
                    {
                        $"时间：{DateTime.Now}，发生错误：{e.Message}\n，报文：{MaskToken(message)}"
                    });
            }
        }

        /// <summary>
        /// 隐藏报文中的token
        /// </summary>
        private static string MaskToken(string message)
        {
            if (string.IsNullOrEmpty(message))
                return message;
            // Keeps the key and opening quote and replaces the value up to the next quote, so
            // "token":"abc" becomes "token":"***".
            return Regex.Replace(message, "(\"token\"\\s*:\\s*\")[^\"]*", "$1***");
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="result">传来的json</param>
        private void InitData(JObject result)
        {
            // These keys are required: a missing one throws a NullReferenceException here, which
            // ProcessMessage logs.
            var dt = result["dt"].ToObject<DataTable>();
            var role = result[APPConst._role].ToObject<int>();
            var qxcs = result["qxcs"].ToObject<string>();
            var token = result["token"].ToObject<string>();
            var url = result["url"].ToObject<string>();
            var formCode = result[APPConst._formCode].ToObject<string>();
            Invoke(new MethodInvoker(() =>
            {

                // Only one design window is kept open; the old one is closed and disposed before
                // the new one is made.
                if (designForm != null)
                {
                    designForm.IsClose = true;
                    designForm.Close();
                    designForm.Dispose();

                }

                designForm = new MainFormDesign(dt, qxcs, url, token, formCode, role);
                designForm.Show();
            }));
        }

        /// <summary>
        /// 获取打印预览数据
        /// </summary>
        /// <param name="result">传来的json</param>
        /// <param name="socket"></param>
        private void GetData(JObject result,IWebSocketConnection socket)
        {
            var listName = result["listName"].ToObject<string>();
            var dt = result["dt"].ToObject<DataTable>();
            var qxcs = result["qxcs"].ToObject<string>();
            // Optional: without values, and with a single value, the whole table goes to one form.
            var values = result[APPConst.values]?.ToObject<string[]>();
            var url = result["url"].ToObject<string>();
            var reportList = result["reportList"].ToObject<List<Report>>();
            var token = result["token"].ToObject<string>();
            // "as JObject" gives null when the key is missing or is not a JSON object.
            var queryDate = result["queryDate"] as JObject;
            var userInfo = result["userInfo"] as JObject;
            var priceInfo = result["priceInfo"] as JObject;
            var strText = result["strText"]?.ToObject<byte[]>();
            //自定义字段备注
            var staticRemark = result["staticRemark"]?.ToObject<Dictionary<string, string>>();
            //报表导出文件的名称
            var reportExportName = result["reportExportName"]?.Value<string>()?? string.Empty;
            //报表类型
            var reportType= result["reportType"]?.Value<string>() ?? string.Empty;
            //是否直接打印
            var isPrint = result["isPrint"].ToObject<bool>();

            // Column name used to split the table by value when printing several values.
            var field = result["field"]?.Value<string>();

            Invoke(new MethodInvoker(() =>
            {
                if (previewForm != null)
                {
                    previewForm.Close();
                    previewForm.Dispose();
                }

                if (isPrint)
                {
                    // Splits only with two or more values and a field, e.g. values ["A","B"] with
                    // field "Code" gives two print jobs, one with the rows where Code is 'A' and
                    // one with the rows where it is 'B'.
                    if (values != null && values.Length > 1 && !string.IsNullOrWhiteSpace(field))
                    {
                        var valueRows = dt.Clone();
                        for (int i = 0; i < values.Length; i++)
                        {
                            string value = values[i];
                            valueRows.Clear();
                            // Single quotes are doubled for the DataTable filter syntax, so O'Neil
                            // becomes 'O''Neil'.
                            DataRow[] matches = dt.Select(field + "=" + "'" + value?.Replace("'", "''") + "'");
                            for(int j=0;j<matches.Length;j++)
                            {
                                valueRows.ImportRow(matches[j]);
                            }
                            // Only the last form gets the socket; the earlier ones get null.
                            new PrintPreviewForm(listName, qxcs, value, url, valueRows, reportList, token, queryDate, userInfo, priceInfo, strText, staticRemark, i == values.Length - 1 ? socket : null, true).InitPrintView();
                        }
                        return;
                    }
                    new PrintPreviewForm(listName, qxcs, values?.FirstOrDefault(), url, dt, reportList, token, queryDate, userInfo, priceInfo, strText, staticRemark, socket, true).InitPrintView();
                }
                else
                {
                    // Kept in the field so the next request can close it; the export name and type
                    // are set before InitPrintView.
                    previewForm = new PrintPreviewForm(listName, qxcs, values?.FirstOrDefault(), url, dt, reportList, token, queryDate, userInfo, priceInfo, strText, staticRemark, socket, false);
                    previewForm.ReportExportName = reportExportName;
                    previewForm.ReportType = reportType;
                    previewForm.InitPrintView();
                }
            }));
        }
    }
}
