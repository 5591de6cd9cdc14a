/*
 * Event handlers for a print preview form whose grid lists Report items bound to ReportPages. The
 * handlers filter keys in numeric boxes, number the grid rows, save the chosen printer and
 * offsets, post the selected report to a server, and switch how prices are shown. Each handler
 * reads the selected report from the grid's current row. Handlers that change the shown report
 * call DisplayReport, or, when no row is left, stop PrintViewer and give it a fresh empty
 * GridReport. Server replies are JSON read through "status" and "data": 200 means success, and
 * anything else shows "data" as a message. Printer settings live in the shared
 * StaticData.PrinterSettings list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Masuit.Tools.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReportDesign;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : Form
    {
        /// <summary>
        /// 数字输入框按键过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void TxtNum_KeyPress(object sender, KeyPressEventArgs e)  //数字textbox
        {
            // Codes 48 to 57 are the characters '0' to '9' and 8 is backspace; these always pass
            // through unfiltered.
            char theKey = e.KeyChar;
            if (!((theKey >= 48 && theKey <= 57) || theKey == 8))
            {
                // Any other key is kept only if the string built by the resource format from the
                // box's text and the key still parses as a double; a sender that is not a TextBox
                // gives null text, which string.Format treats as empty.
                TextBox textBox = sender as TextBox;
                double value;
                if (!double.TryParse(string.Format(GetResourceString(6468), textBox?.Text, theKey), out value))
                {
                    // Marking the event handled stops the character from reaching the box.
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// 绘制行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawRowNumber(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The rectangle is the row's header cell, and right alignment puts the number about 4
            // pixels short of the header's right edge.
            Rectangle rectangle = new Rectangle(e.RowBounds.Location.X,
             e.RowBounds.Location.Y, (ReportGrid.RowHeadersWidth) - 4, e.RowBounds.Height);
            // RowIndex is zero-based, so the first row is labelled 1.
            TextRenderer.DrawText(e.Graphics,
                (e.RowIndex + 1).ToString(),
                ReportGrid.RowHeadersDefaultCellStyle.Font,
                rectangle, ReportGrid.RowHeadersDefaultCellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }
        /// <summary>
        /// 保存并应用当前报表的打印机设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SavePrinterSetting(object sender, EventArgs e)
        {
            try
            {
                // With no current row, or no bound item, the settings panel is hidden and nothing
                // is saved.
                Report report = (Report)ReportGrid.CurrentRow?.DataBoundItem;
                if (report == null)
                {
                    SettingsGroup.Visible = false;
                    return;
                }
                // These ReportParams values are written before ReportPath is checked, so they stay
                // changed even when that check returns early.
                ReportParams.DefaultRepName = report.Xf_logo;
                ReportParams.ReportType = report.Rep_type;
                if (string.IsNullOrWhiteSpace(ReportParams.ReportPath))
                {
                    SettingsGroup.Visible = false;
                    return;
                }

                #region 打印机设置

                // An existing entry accepted by IsPrinterPermitted is reused; only when none
                // matches is a new one appended, so each save adds at most one entry.
                CurrentPrinterSetting = StaticData.PrinterSettings.FirstOrDefault(IsPrinterPermitted);
                if (CurrentPrinterSetting == null)
                {
                    CurrentPrinterSetting = new PrinterSetting();
                    StaticData.PrinterSettings.Add(CurrentPrinterSetting);
                }
                CurrentPrinterSetting.ReportName = ReportParams.DefaultRepName;
                CurrentPrinterSetting.PrinterName = PrinterCombo.Text;
                // A blank or non-numeric offset makes TryParse output 0, so the stored offset
                // becomes 0 rather than keeping its old value.
                float.TryParse(RightOffsetTextBox.Text, out var fRightOffset);
                float.TryParse(DownOffsetTextBox.Text, out var fDownOffset);
                CurrentPrinterSetting.DownOffset = fDownOffset;
                CurrentPrinterSetting.RightOffset = fRightOffset;
                // The whole list is rewritten on every save, not just the current entry, into
                // printsetting.json beside the program, where RegistryHelper reads it at start; a
                // failed write is reported by the catch below as a message box.
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printsetting.json"), JsonConvert.SerializeObject(StaticData.PrinterSettings, Formatting.Indented));
                // The printer name goes to both printDocument and the report engine's printer, but
                // the offsets go only to the engine's printer.
                printDocument.PrinterSettings.PrinterName = CurrentPrinterSetting.PrinterName;
                GridReport.Printer.PrinterName = CurrentPrinterSetting.PrinterName;
                GridReport.Printer.PrintOffsetX = CurrentPrinterSetting.RightOffset;
                GridReport.Printer.PrintOffsetY = CurrentPrinterSetting.DownOffset;

                #endregion
                // The panel is hidden only after a successful save; on an exception it stays open
                // behind the message box.
                SettingsGroup.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    GetResourceString(5626),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

        }
        /// <summary>
        /// 上传当前报表并替换为返回的报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadReport(object sender, EventArgs e)
        {
            // The 'as' cast means a bound item that is not a Report ends the upload silently.
            Report report = (ReportGrid.CurrentRow?.DataBoundItem as Report);
            if (report == null)
                return;
            // The anonymous object is serialized as JSON with the property names Id, XfLogo and
            // Qxcs.
            var reportData = new
            {
                Id = report.Auto_id,
                XfLogo = report.Xf_logo,
                Qxcs = QxcsValue
            };
            var result =
                HttpRequestExtend.PostHttpContent(BaseUrl + "/Report/getPrintReport",
                    AccessToken, JsonConvert.SerializeObject(reportData), 100000, true);
            // A missing status gives null, which is not equal to 200, so the reply falls to the
            // failure branch.
            if (result["status"]?.ToObject<int>() == 200)
            {
                var nextReport = result["data"]?.ToObject<Report>();
                if (nextReport == null)
                {
                    MessageBox.Show("下一条没有了", GetResourceString(5088), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The returned report takes the old one's position in ReportPages, so the grid
                // keeps its order; Refresh only repaints the grid.
                int index = ReportPages.IndexOf(report);
                ReportPages[index] = nextReport;
                MessageBox.Show(GetResourceString(6626), GetResourceString(5088), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ReportGrid.Refresh();
                DisplayReport(nextReport);
            }
            else
            {
                // On failure, "data" carries the message text shown to the user.
                MessageBox.Show(result["data"]?.ToObject<string>(), GetResourceString(5088), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }
        /// <summary>
        /// 确认后提交当前报表并从列表移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmReport(object sender, EventArgs e)
        {
            Report report = ReportGrid.CurrentRow?.DataBoundItem as Report;
            if (report == null)
                return;
            // Cancelling the dialog sends nothing to the server.
            if (
             MessageBox.Show(@"是否确认打印报表:", GetResourceString(5088), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
             != DialogResult.OK)
            {
                return;
            }
            var reportData = new
            {
                Id = report.Auto_id,
                Qxcs = QxcsValue
            };
            var result =
                HttpRequestExtend.PostHttpContent(BaseUrl + GetResourceString(6680), AccessToken,
                    JsonConvert.SerializeObject(reportData), 100000, true);
            if (result["status"]?.ToObject<int>() == 200)
            {
                // The row-change handler is detached so that rebinding below does not fire
                // OnReportRowChanged midway; both exit paths attach it again.
                ReportGrid.SelectionChanged -= OnReportRowChanged;
                ReportPages.Remove(report);
                // Setting DataSource to null first makes the grid rebind to the same list
                // instance, so the removed row disappears; the list's CurrencyManager is told that
                // the list shrank, so its position no longer points past the last row.
                ReportGrid.DataSource = null;
                ((CurrencyManager)ReportGrid.BindingContext[ReportPages]).Refresh();
                ReportGrid.DataSource = ReportPages;
                // Whichever row the grid selects after rebinding becomes the report that is
                // displayed.
                report = (Report)ReportGrid.CurrentRow?.DataBoundItem;
                if (report != null)
                {
                    DisplayReport(report);
                    ReportGrid.SelectionChanged += OnReportRowChanged;
                    return;
                }
                ReportGrid.SelectionChanged += OnReportRowChanged;
                // With no rows left, the viewer is stopped and bound to a new empty report object,
                // so the confirmed report no longer shows.
                PrintViewer.Stop();
                GridReport = null;
                PrintViewer.Report = null;
                GridReport = new gregn6Lib.GridppReportClass();
                PrintViewer.Report = GridReport;
            }
            else
            {
                MessageBox.Show(result["data"]?.ToObject<string>(), GetResourceString(5088), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 切换价格金额显示模式并刷新报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyPriceDisplayMode(object sender, EventArgs e)
        {
            // Picking the mode already stored changes nothing and re-renders nothing.
            if (StaticData.PriceAmountDisplayMode == PriceModeCombo.ListIndex)
                return;
            // The mode is stored in StaticData before DisplayReport runs, so the re-render happens
            // after the change.
            StaticData.PriceAmountDisplayMode = PriceModeCombo.ListIndex;
            Report report = ReportGrid.CurrentRow?.DataBoundItem as Report;
            if (report != null)
            {
                DisplayReport(report);
                return;
            }
            // With no selected report, the viewer is reset to an empty report, as ConfirmReport
            // does when its list empties.
            PrintViewer.Stop();
            GridReport = null;
            PrintViewer.Report = null;
            GridReport = new gregn6Lib.GridppReportClass();
            PrintViewer.Report = GridReport;
        }

        /// <summary>
        /// 释放使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only when disposing is true, meaning the
            // call came through Dispose() and not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
