/*
 * Drives the print preview window by configuring the viewer, filling the zoom and price-mode
 * lists, maximizing the form at 100 percent zoom, and binding the report list to the grid. On
 * startup it shows the first allowed report and then hooks the grid events. The handlers are wired
 * in setup: right-click on a grid cell opens the context menu, a zoom index sets the viewer scale,
 * report fields get a format or blank text from PriceInfo, and a report's printer setting is
 * pushed to both printDocument and GridReport.Printer.
 */
using Newtonsoft.Json.Linq;
using ReportDesign;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : Form
    {
        private void SetupPreview()
        {
            PrintViewer.ShowToolbar = false;
            PrintViewer.BorderStyle = gregn6Lib.GRViewerBorderStyle.grvbs3D;
            PrintViewer.ShowRuler = false;
            // ApplyZoomChoice switches on the position in this list, so the order of ZoomChoices
            // must match its cases from 0 to 13.
            foreach (var name in ZoomChoices)
            {
                ZoomComboBox.AddItem(name);
            }
            // The three price modes are added by position, so StaticData.PriceAmountDisplayMode is
            // used below as an index from 0 to 2 into these items.
            PriceModeCombo.AddItem(GetResourceString(5662));
            PriceModeCombo.AddItem(GetResourceString(5684));
            PriceModeCombo.AddItem(GetResourceString(5704));
            PriceModeCombo.ListIndex = StaticData.PriceAmountDisplayMode;
            // The click handler is attached only after the stored mode has been selected.
            PriceModeCombo.ClickEvent += new EventHandler(ApplyPriceDisplayMode);

            // The maximum size is capped at the primary screen's working area before the window is
            // maximized.
            MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);//全屏显示
            WindowState = FormWindowState.Maximized;
            // Index 3 maps to 100 percent in ApplyZoomChoice; it is called directly because
            // setting ListIndex here is not wired to it.
            ZoomComboBox.ListIndex = 3;
            ApplyZoomChoice(null, null);
            // Both offset boxes share the same key filter.
            RightOffsetTextBox.KeyPress += new KeyPressEventHandler(TxtNum_KeyPress);
            DownOffsetTextBox.KeyPress += new KeyPressEventHandler(TxtNum_KeyPress);

            // With no pages the method returns here, so the grid stays unbound, no report is
            // displayed, the grid handlers are not attached and the page text is not set.
            if (ReportPages == null || ReportPages.Count == 0)
                return;
            ReportGrid.DataSource = ReportPages;

            // FindIndex returns the first report that IsReportAllowed accepts, or -1 when none
            // does. For example, pages [denied, allowed, allowed] give 1, and if all are denied
            // the fallback of 0 still shows the first report.
            SelectedIndex = ReportPages.FindIndex(IsReportAllowed);
            if (SelectedIndex == -1)
                SelectedIndex = 0;
            // Moving the binding position selects the row before SelectionChanged is hooked, so
            // this initial selection does not raise OnReportRowChanged.
            ReportGrid.BindingContext[ReportPages].Position = SelectedIndex;

            DisplayReport(ReportPages[SelectedIndex]);
            ReportGrid.SelectionChanged += new EventHandler(OnReportRowChanged);
            ReportGrid.MouseUp += new MouseEventHandler(OnGridMouseUp);
            // The page text is built after DisplayReport so the viewer's current page and page
            // count belong to the report that was just loaded.
            FlatEditBox.Text = string.Format(GetResourceString(5722), PrintViewer.CurrentPageNo, PrintViewer.PageCount);
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            // The hit test uses the grid's client coordinates from the mouse event, so the menu
            // opens only over a cell and not over headers or empty space.
            if (e.Button == MouseButtons.Right)
            {//判断你点的是不是右键
                DataGridView.HitTestInfo hitTestInfo = ReportGrid.HitTest(e.X, e.Y);
                if (hitTestInfo.Type == DataGridViewHitTestType.Cell)
                {//判断你点的是不是单元格
                    if (GridContextMenu == null) return;
                    GridContextMenu.Show(ReportGrid, new Point(e.X, e.Y));//显示菜单
                }
            }
        }

        /// <summary>
        /// 按选择的比例缩放预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyZoomChoice(object sender, EventArgs e)
        {
            // Indexes 0 to 10 set a fixed percent, for example 3 gives 100. Indexes 11 to 13 fit
            // the page to width, height or the whole view. Any other index, including -1 for no
            // selection, leaves the zoom unchanged.
            switch (ZoomComboBox.ListIndex)
            {
                case 0:
                    PrintViewer.ZoomPercent = 25;
                    break;
                case 1:
                    PrintViewer.ZoomPercent = 50;
                    break;
                case 2:
                    PrintViewer.ZoomPercent = 70;
                    break;
                case 3:
                    PrintViewer.ZoomPercent = 100;
                    break;
                case 4:
                    PrintViewer.ZoomPercent = 120;
                    break;
                case 5:
                    PrintViewer.ZoomPercent = 150;
                    break;
                case 6:
                    PrintViewer.ZoomPercent = 200;
                    break;
                case 7:
                    PrintViewer.ZoomPercent = 250;
                    break;
                case 8:
                    PrintViewer.ZoomPercent = 300;
                    break;
                case 9:
                    PrintViewer.ZoomPercent = 350;
                    break;
                case 10:
                    PrintViewer.ZoomPercent = 400;
                    break;
                case 11:
                    PrintViewer.ZoomToWidth();
                    break;
                case 12:
                    PrintViewer.ZoomToHeight();
                    break;
                case 13:
                    PrintViewer.ZoomToFit();
                    break;
                default:
                    break;
            }
        }

        private void ApplyFieldValue(gregn6Lib.IGRField e)
        {
            // Without PriceInfo every field keeps its own format and text.
            if (PriceInfo == null)
                return;
            JToken option = PriceInfo[GetResourceString(5922)];
            // The name is lower-cased before it is compared, and a null name stays null.
            string name = e.Name?.ToLower();

            if (name == GetResourceString(5952) || name == GetResourceString(5964)
                || name == GetResourceString(5976) || name == GetResourceString(5988))
            {
                // The first group of names always gets a format. A format key that is missing or
                // null gives an empty format.
                e.Format = option[GetResourceString(6196)]?.ToObject<string>() ?? string.Empty;
            }
            else if (name == GetResourceString(6006) || name == GetResourceString(6018)
                || name == GetResourceString(6030) || name == GetResourceString(6044)
                || name == GetResourceString(6058) || name == GetResourceString(6072))
            {
                // The second and third groups both depend on the same PriceInfo flag. When it is
                // false their text is blanked instead of formatted.
                if (PriceInfo[GetResourceString(6208)].ToObject<bool>())
                    e.Format = option[GetResourceString(6234)]?.ToObject<string>() ?? string.Empty;
                else
                    e.DisplayText = string.Empty;
            }
            else if (name == GetResourceString(6086) || name == GetResourceString(6100)
                || name == GetResourceString(6116) || name == GetResourceString(6132)
                || name == GetResourceString(6152) || name == GetResourceString(6174))
            {
                if (PriceInfo[GetResourceString(6208)].ToObject<bool>())
                    e.Format = option[GetResourceString(6246)]?.ToObject<string>() ?? string.Empty;
                else
                    e.DisplayText = string.Empty;
            }
        }

        /// <summary>
        /// 应用打印机配置
        /// </summary>
        /// <param name="e"></param>
        private void ApplyPrinterSetting(Report report)
        {
            try
            {
                // ReportParams is filled from this report before IsPrinterAllowed is evaluated for
                // the printer lookup.
                ReportParams.DefaultRepName = report.Xf_logo;
                ReportParams.ReportType = report.Rep_type;
                CurrentPrinterSetting = StaticData.PrinterSettings.FirstOrDefault(IsPrinterAllowed);
                // When no setting matches, the null-conditional gives null, which clears both
                // offset boxes.
                this.RightOffsetTextBox.Text = CurrentPrinterSetting?.RightOffset.ToString();
                this.DownOffsetTextBox.Text = CurrentPrinterSetting?.DownOffset.ToString();

                // A matching setting supplies the printer name and offsets to printDocument and
                // GridReport.Printer. Otherwise the offsets reset to 0 and GridReport follows
                // printDocument's current printer, so the two stay on the same printer.
                if (CurrentPrinterSetting != null)
                {
                    printDocument.PrinterSettings.PrinterName = CurrentPrinterSetting.PrinterName;
                    printDocument.OriginAtMargins = true;
                    GridReport.Printer.PrinterName = CurrentPrinterSetting.PrinterName;
                    GridReport.Printer.PrintOffsetX = CurrentPrinterSetting.RightOffset;
                    GridReport.Printer.PrintOffsetY = CurrentPrinterSetting.DownOffset;
                    PrinterCombo.Text = CurrentPrinterSetting.PrinterName;
                }
                else
                {
                    GridReport.Printer.PrintOffsetX = 0d;
                    GridReport.Printer.PrintOffsetY = 0d;
                    var printerName = printDocument.PrinterSettings.PrinterName;
                    PrinterCombo.Text = printerName;
                    GridReport.Printer.PrinterName = printerName;
                }
            }
            catch (Exception ex)
            {
                // Any failure is only shown to the user, and assignments made before it stay in
                // place.
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
