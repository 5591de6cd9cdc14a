/*
 * Toolbar and menu handlers for the print preview form. Zoom and page buttons read a direction
 * from the sender's Tag, drive PrintViewer through helper calls, then rewrite their status text
 * from the viewer's values. Export builds a file name, either from brace fields in
 * ReportExportName filled from the first data row or from ReportType or the title, and calls
 * ExportDirect for the format chosen by the menu item's Tag. FillTextFields rewrites report text
 * boxes with mapped names or company details, and the mouse handlers show and hide the settings
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using gregn6Lib;
using ReportDesign;
using System.Security.AccessControl;
using Axgregn6Lib;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Tag 0 zooms in and any other value zooms out. Above 100% the step is 50, zooming in from
        /// exactly 100% also uses 50, and every other case uses 10. For example, 150 out gives 100,
        /// 100 out gives 90, 100 in gives 150, and 90 in gives 100.
        /// </summary>
        void OnZoomChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 returns 0 for a null Tag, so a button without a Tag zooms in.
            int direction = Convert.ToInt32(((Control)sender).Tag);
            int step;
            if (GetViewerZoomPercent(PrintViewer) > 100)
            {
                step = 50;
            }
            else if (GetViewerZoomPercent(PrintViewer) == 100 && direction == 0)
            {
                step = 50;
            }
            else
            {
                step = 10;
            }
            if (direction != 0)
            {
                SetViewerZoomPercent(PrintViewer, GetViewerZoomPercent(PrintViewer) - step);
            }
            else
            {
                SetViewerZoomPercent(PrintViewer, GetViewerZoomPercent(PrintViewer) + step);
            }
            // The percent is read back from the viewer after the set, so the combo box shows the
            // value the viewer holds rather than the requested one.
            ZoomComboBox.Text = string.Format(GetResourceString(6308), GetViewerZoomPercent(PrintViewer));
        }

        /// <summary>
        /// A nonzero Tag moves forward, and a zero or missing Tag moves back. The page text is
        /// rebuilt afterwards from the viewer's current page number and page count.
        /// </summary>
        void UpdatePageStatus(object sender, EventArgs e)
        {
            if (Convert.ToInt32(((Control)sender).Tag) != 0)
            {
                GoToNextPage(PrintViewer);
            }
            else
            {
                GoToPriorPage(PrintViewer);
            }
            FlatEditBox.Text = string.Format(GetResourceString(5722), GetViewerCurrentPageNo(PrintViewer), GetViewerPageCount(PrintViewer));
        }

        void OnSelectHandTool(object sender, EventArgs e)
        {
            SetViewerToolControlType(PrintViewer, GRToolControlType.grtctHand);
        }

        void OnExportButtonClick(object sender, EventArgs e)
        {
            // The menu opens directly under the export button, in this form's client coordinates.
            ExportMenu.Show(this, new Point(ExportButton.Location.X, ExportButton.Location.Y + ExportButton.Height));
        }

        void OnDesignMenuDropDown(object sender, EventArgs e)
        {
            if (DesignMenu == null)
            {
                return;
            }
            // The design menu opens at the style button's X but at the export button's bottom
            // edge, so both menus drop to the same height.
            DesignMenu.Show(this, new Point(StyleButton.Location.X, ExportButton.Location.Y + ExportButton.Height));
        }

        void OnNotifyButtonClick(object sender, EventArgs e)
        {
            // The notify icon's shared context menu opens 160 px left of the form's right edge and
            // 24 px below the top of the notify button.
            NotifyIconHelper.NotifyIconContextMenu.Show(this, new Point(this.Width - 160, NotifyButton.Location.Y + 24));
        }

        void OnDesignReportClick(object sender, EventArgs e)
        {
            string fileName = GetTemplateFileName(ReportParams);
            // A report without a template file name cannot be designed, so the click does nothing.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }
            if (!CanEditAllTemplates(ReportParams))
            {
                // The template name is the file name up to its first dot, so "Sales.x" gives
                // "Sales". A name with no dot, or one that starts with a dot, yields a blank name
                // and is refused along with any locked name.
                string templateName = fileName.IndexOf('.') != -1 ? fileName.Substring(0, fileName.IndexOf('.')) : string.Empty;
                if (string.IsNullOrWhiteSpace(templateName)
                    || GetLockedTemplateNames(ReportParams).Contains(templateName))
                {
                    MessageBox.Show(GetResourceString(6320), GetResourceString(5088), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // The field tracks at most one designer, so any earlier one is closed and disposed
            // before a new one replaces it.
            if (reportDesignForm != null)
            {
                reportDesignForm.Close();
                reportDesignForm.Dispose();
                reportDesignForm = null;
            }

            reportDesignForm = new ReportDesignForm(ReportParams);
            // Saving in the designer calls OnReportSaved, so the preview reloads the edited template.
            reportDesignForm.SaveReportSuccess += new ReportDesignForm.SaveReportSuccessHandle(OnReportSaved);
            reportDesignForm.Show(this);
        }

        private void RefreshReportData()
        {
            // The fill works on a copy of ReportData, so the form's own table is left as it is.
            // The price mode passed in is the combo box's list index.
            FillReportRecords(GridReport, ReportData.Copy(), GetComboListIndex(PriceModeCombo));
        }

        void OnReportRowChanged(object sender, EventArgs e)
        {
            // Reselecting the row that is already shown does nothing. With no current row,
            // SelectedIndex drops to 0 and a null report is displayed.
            if (ReportGrid.CurrentRow != null && SelectedIndex == ReportGrid.CurrentRow.Index)
            {
                return;
            }
            SelectedIndex = ReportGrid.CurrentRow == null ? 0 : ReportGrid.CurrentRow.Index;
            Report report = ReportGrid.CurrentRow == null ? null : ReportGrid.CurrentRow.DataBoundItem as Report;
            if (GridReport != null)
            {
                DisplayReport(report);
            }
        }

        private void FillTextFields(gregn6Lib.IGRTextBox textBox)
        {
            DisplayTextFilter filter = new DisplayTextFilter();
            // Text boxes that carry a display script are left untouched.
            if (!string.IsNullOrWhiteSpace(GetTextBoxDisplayScript(textBox)))
            {
                return;
            }
            string name = GetTextBoxName(textBox);
            // Names found in DisplayNameMap end here. A non-blank mapped name is applied only to
            // the three resource-named fields, and any other mapped name leaves the box unchanged.
            if (!string.IsNullOrWhiteSpace(name) && DisplayNameMap != null && DisplayNameMap.ContainsKey(name))
            {
                string displayName = DisplayNameMap[name];
                if (string.IsNullOrWhiteSpace(displayName))
                {
                    return;
                }
                if (name == GetResourceString(6258) || name == GetResourceString(6274) || name == GetResourceString(6292))
                {
                    SetTextBoxDisplayText(textBox, displayName);
                }
                return;
            }

            // The filter holds the box text so that MatchesDisplayText can test each company field
            // against it.
            filter.displayText = GetTextBoxDisplayText(textBox);
            if (string.IsNullOrWhiteSpace(filter.displayText))
            {
                return;
            }
            // Placeholders are replaced only when the text matches one of the company fields;
            // otherwise the box keeps its text.
            if (string.IsNullOrWhiteSpace(CompanyFields.FirstOrDefault(filter.MatchesDisplayText)))
            {
                return;
            }
            // Each placeholder is swapped for its company value. A missing company record or a
            // non-string value becomes an empty string, which simply removes the placeholder.
            SetTextBoxDisplayText(textBox, filter.displayText
                .Replace(GetResourceString(4396), GetCompanyField(GetCompanyAddress))
                .Replace(GetResourceString(4414), GetCompanyField(GetCompanyPhone))
                .Replace(GetResourceString(4428), GetCompanyField(GetCompanyFax))
                .Replace(GetResourceString(4442), GetCompanyField(GetCompanyWebsite))
                .Replace(GetResourceString(4460), GetCompanyField(GetCompanyEnglishShortName))
                .Replace(GetResourceString(4478), GetCompanyField(GetCompanyEmail))
                .Replace(GetResourceString(4498), GetCompanyField(GetCompanyChineseFullName))
                .Replace(GetResourceString(4516), GetCompanyField(GetCompanyChineseShortName)));
        }

        private string GetCompanyField(Func<object, object> getField)
        {
            // Company info is fetched once for every field lookup, so one rewrite makes eight
            // calls.
            object companyInfo = GetCompanyInfo(ReportParams);
            return (companyInfo == null ? null : getField(companyInfo) as string) ?? string.Empty;
        }

        void ApplyExportOption(gregn6Lib.IGRExportOption option)
        {
            ApplyExportSetting(GetExportSetting(option));
        }

        void OnExportRequested(object sender, EventArgs e)
        {
            ExportItem item = new ExportItem();
            item.OwnerForm = this;
            // The menu item's Tag selects the format: 0 is XLS, 1 is PDF and 2 is image. Any other
            // value builds the name but exports nothing.
            int index = Convert.ToInt32(((MenuItem)sender).Tag);
            string exportName;
            if (!string.IsNullOrWhiteSpace(ReportExportName) && ReportData.Rows.Count > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();
                List<string> fieldNames = new List<string>();
                bool inField = false;
                string pattern = ReportExportName;
                // The loop collects the names between braces and ignores text outside them. For
                // example, "Inv_{No}_{Date}" yields No and Date, and "{}" adds nothing. An
                // unclosed "{" loses its trailing characters, and a second "{" inside a field just
                // continues it.
                for (int i = 0; i < pattern.Length; i++)
                {
                    char c = pattern[i];
                    if (c == '{')
                    {
                        inField = true;
                    }
                    else if (c == '}')
                    {
                        inField = false;
                        if (stringBuilder.Length > 0)
                        {
                            fieldNames.Add(stringBuilder.ToString());
                        }
                        stringBuilder.Clear();
                    }
                    else if (inField)
                    {
                        stringBuilder.Append(c);
                    }
                }
                // The export name is taken from the first data row only.
                item.row = ReportData.Rows[0];
                // item.row must be set before this call, because BuildExportName runs once per
                // collected field name. exportName is read from ReportExportName only after every
                // field has been handled.
                fieldNames.ForEach(item.BuildExportName);
                exportName = ReportExportName;
            }
            else
            {
                // With no export pattern, or no data row to fill it from, the name falls back to
                // ReportType, or to the report title when that is blank, and ExportParameterValue is
                // appended behind a separator when it is set.
                exportName = string.IsNullOrWhiteSpace(ReportType) ? GridReport.Title : ReportType;
                if (!string.IsNullOrWhiteSpace(ExportParameterValue))
                {
                    exportName = exportName + GetResourceString(6358) + ExportParameterValue;
                }
            }

            switch (index)
            {
                case 0:
                    // The format's resource suffix is appended to the base name to make the file
                    // name.
                    GridReport.ExportDirect(GRExportType.gretXLS, exportName + GetResourceString(6364), true, false);
                    break;
                case 1:
                    GridReport.ExportDirect(GRExportType.gretPDF, exportName + GetResourceString(6376), true, false);
                    break;
                case 2:
                    GridReport.ExportDirect(GRExportType.gretIMG, exportName + GetResourceString(6388), true, false);
                    break;
            }
        }

        void ShowToolsPanel(object sender, EventArgs e)
        {
            SettingsGroup.Visible = true;
        }

        /// <summary>
        /// This handler is attached to mouse presses, and a press on the panel itself keeps it
        /// open.
        /// </summary>
        void HideToolsOnMouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press on anything other than the settings panel hides it.
            if (sender != SettingsGroup && SettingsGroup.Visible)
            {
                SettingsGroup.Visible = false;
            }
        }

        /// <summary>
        /// The print viewer raises its own mouse-down event type, so a separate handler is needed
        /// to hide the panel for presses on the viewer.
        /// </summary>
        void HideToolsOnViewerMouseDown(object sender, _IGRPrintViewerEvents_MouseDownEvent e)
        {
            if (SettingsGroup.Visible)
            {
                SettingsGroup.Visible = false;
            }
        }

        /// <summary>
        /// Unlike the mouse handlers, this hides the panel whatever its current state or sender.
        /// </summary>
        void HideToolsPanel(object sender, EventArgs e)
        {
            SettingsGroup.Visible = false;
        }
    }
}
