/*
 * These tests drive the running program's print-preview form through the TestApp helpers. Each
 * test sends a JSON message, waits for a new preview form, then reads and calls that form's
 * private members on the UI thread. It checks what the report generates, what lands in
 * printed.txt, what is posted to the server and which message boxes appear. Digit-only keys and
 * expected texts follow the stubbed ResourceTextReader, which spells every id as its decimal text.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Axgregn6Lib;
using AxXtremeSuiteControls;
using gregn6Lib;
using Newtonsoft.Json.Linq;
using QuavaLix.ExtensionComponents;
using ReportDesign;
using Xunit;
using static QuavaLix.Tests.TestApp;

namespace QuavaLix.Tests
{
    public class PreviewTests
    {
        /// <summary>
        /// The print tests delete this file before printing, so any content found afterwards comes
        /// from that run alone.
        /// </summary>
        private static readonly string Printed = Path.Combine(BaseDir, "printed.txt");

        /// <summary>
        /// Builds a preview message with two report templates, T1 then T2, both of type AB, and the
        /// given data rows. The default rows are A1 with Qty 2 and A2 with Qty 3. isPrint is false,
        /// so the message opens a preview rather than printing, and strText is empty.
        /// </summary>
        private static JObject Message(string rows = "[{\"No\":\"A1\",\"Qty\":2},{\"No\":\"A2\",\"Qty\":3}]")
        {
            return JObject.Parse("{\"status\":1,\"isPrint\":false,\"listName\":\"L\",\"qxcs\":\"q\",\"values\":[\"V1\"],\"url\":\"" + ServerUrl
                + "\",\"token\":\"t\",\"reportList\":[{\"Auto_id\":1,\"Remark\":\"R1\",\"Rep_type\":\"AB\",\"Xf_logo\":\"T1\"},{\"Auto_id\":2,\"Remark\":\"R2\",\"Rep_type\":\"AB\",\"Xf_logo\":\"T2\"}],\"dt\":"
                + rows + ",\"strText\":\"\"}");
        }

        /// <summary>
        /// Reads the program's private previewForm field, which holds the most recently opened
        /// preview.
        /// </summary>
        private static PrintPreviewForm Current() => (PrintPreviewForm)Get(Program, "previewForm");

        /// <summary>
        /// The earlier form is captured first because previous tests leave a visible form in the
        /// field. Waiting only for Visible could then pass on that old form before the new one
        /// exists.
        /// </summary>
        private static PrintPreviewForm Open(JObject message)
        {
            PrintPreviewForm earlier = OnUi(Current);
            Send(message, () => Current() != earlier && Current().Visible);
            return OnUi(Current);
        }

        /// <summary>
        /// A plain reflection read; a field of another type throws InvalidCastException at the
        /// cast.
        /// </summary>
        private static T Field<T>(PrintPreviewForm form, string name) => (T)Get(form, name);

        /// <summary>
        /// Joins the text of all generated pages with form feeds, so a check can search every page
        /// at once. The report object is created by the form, so it is read on the UI thread.
        /// </summary>
        private static string Shown(PrintPreviewForm form) => OnUi(() => string.Join("\f", Field<GridppReport>(form, "GridReport").Generate()));

        /// <summary>
        /// Calls a private handler on the UI thread, as the form's own events would.
        /// </summary>
        private static void Run(PrintPreviewForm form, string handler, params object[] args) => OnUi(() => Call(form, handler, args));

        [Fact]
        public void PreviewListsTheReportsAndShowsTheFirstWithTheRows()
        {
            // With the default message, the grid lists both templates and the parameters take the
            // first (T1). Two data rows fit on one page, the zoom list offers 14 levels, and the
            // printer list holds one entry per installed printer.
            PrintPreviewForm form = Open(Message());
            OnUi(() =>
            {
                Assert.Equal(2, Field<DataGridView>(form, "ReportGrid").Rows.Count);
                Assert.Equal("T1", Field<ParamData>(form, "ReportParams").DefaultRepName);
                Assert.Equal(1, Field<AxGRPrintViewer>(form, "PrintViewer").PageCount);
                Assert.Equal(1, Field<AxGRPrintViewer>(form, "PrintViewer").CurrentPageNo);
                Assert.Equal(14, Field<AxComboBox>(form, "ZoomComboBox").Items.Count);
                Assert.Equal(PrinterSettings.InstalledPrinters.Count, Field<AxComboBox>(form, "PrinterCombo").Items.Count);
            });
            Assert.Contains("A1\t2", Shown(form));
            Assert.Contains("A2\t3", Shown(form));

            // Moving the grid's current cell to the second row is enough to switch the parameters
            // to T2; no click handler is called.
            OnUi(() => Field<DataGridView>(form, "ReportGrid").CurrentCell = Field<DataGridView>(form, "ReportGrid").Rows[1].Cells[0]);
            Assert.Equal("T2", OnUi(() => Field<ParamData>(form, "ReportParams").DefaultRepName));
        }

        [Fact]
        public void DirectPrintPrintsEachValuesRowsAndTellsThePageAfterTheLast()
        {
            // Deleting printed.txt first means the split below counts only this run's prints.
            File.Delete(Printed);
            int posted = Posts().Length;
            // A1 appears in the first and third rows. Grouping by field No should therefore put
            // rows Qty 2 and Qty 4 into one print and Qty 3 into the other.
            JObject message = Message("[{\"No\":\"A1\",\"Qty\":2},{\"No\":\"A2\",\"Qty\":3},{\"No\":\"A1\",\"Qty\":4}]");
            message["isPrint"] = true;
            message["values"] = new JArray("A1", "A2");
            message["field"] = "No";
            using (var page = new Page(message))
                WaitFor(() => page.Replies.Count == 1);

            // Each print begins with the column header line, so splitting on it and skipping the
            // text before the first header leaves exactly one chunk per print.
            string[] prints = File.ReadAllText(Printed).Split(new[] { "No\tQty" }, StringSplitOptions.None).Skip(1).ToArray();
            Assert.Equal(2, prints.Length);
            Assert.Contains("A1\t2", prints[0]);
            Assert.Contains("A1\t4", prints[0]);
            Assert.DoesNotContain("A2", prints[0]);
            Assert.Contains("A2\t3", prints[1]);
            Assert.DoesNotContain("A1", prints[1]);
            // Only posts made after the count taken at the start are examined. The test expects
            // one post per value, in the order the values were given.
            string[] marked = Posts().Skip(posted).ToArray();
            Assert.Equal(2, marked.Length);
            Assert.StartsWith("/8352 ", marked[0]);
            Assert.Contains("\"Value\":\"A1\"", marked[0]);
            Assert.Contains("\"Value\":\"A2\"", marked[1]);
        }

        [Fact]
        public void ZoomStepsAndPageMoves()
        {
            // 25 rows are enough to span two pages, which the page moves below need.
            PrintPreviewForm form = Open(Message("[" + string.Join(",", Enumerable.Range(1, 25).Select(i => "{\"No\":\"N" + i + "\"}")) + "]"));
            var viewer = Field<AxGRPrintViewer>(form, "PrintViewer");
            var zoom = Field<AxComboBox>(form, "ZoomComboBox");
            Assert.Equal(100, OnUi(() => viewer.ZoomPercent));
            // Setting ListIndex in code raises no ClickEvent in the combo box stub, so the zoom
            // handler is called by hand. Entry 6 gives 200 percent.
            OnUi(() => zoom.ListIndex = 6);
            Run(form, "ApplyZoomChoice", null, null);
            Assert.Equal(200, OnUi(() => viewer.ZoomPercent));

            // Sets a starting zoom and calls the zoom handler with a sender whose Tag gives the
            // direction. Traced below: Tag 0 steps up (100 to 150, 90 to 100) and Tag 1 steps down
            // (100 to 90, 150 to 100).
            Func<int, object, int> step = (from, direction) =>
            {
                OnUi(() => viewer.ZoomPercent = from);
                Run(form, "OnZoomChanged", new Control { Tag = direction }, EventArgs.Empty);
                return OnUi(() => viewer.ZoomPercent);
            };
            Assert.Equal(150, step(100, 0));
            Assert.Equal(90, step(100, 1));
            Assert.Equal(100, step(150, 1));
            Assert.Equal(100, step(90, 0));

            Assert.Equal(2, OnUi(() => viewer.PageCount));
            // The next-page button as sender moves from page 1 to page 2. A bare control tagged 0
            // then brings the viewer back to page 1.
            Run(form, "UpdatePageStatus", Field<AxPushButton>(form, "NextPageButton"), EventArgs.Empty);
            Assert.Equal(2, OnUi(() => viewer.CurrentPageNo));
            Run(form, "UpdatePageStatus", new Control { Tag = 0 }, EventArgs.Empty);
            Assert.Equal(1, OnUi(() => viewer.CurrentPageNo));
        }

        [Fact]
        public void PrinterSettingIsSavedReadBackAtStartAndShownAgain()
        {
            PrintPreviewForm form = Open(Message());
            OnUi(() =>
            {
                // The settings are saved through the tools panel. The save is expected to hide the
                // settings group and to apply the offsets to the report's printer at once.
                Call(form, "ShowToolsPanel", null, null);
                Field<AxComboBox>(form, "PrinterCombo").Text = "PDF";
                Field<TextBox>(form, "RightOffsetTextBox").Text = "5";
                Field<TextBox>(form, "DownOffsetTextBox").Text = "7";
                Call(form, "SavePrinterSetting", null, null);
                Assert.False(Field<GroupBox>(form, "SettingsGroup").Visible);
                Assert.Equal(5d, Field<GridppReport>(form, "GridReport").Printer.PrintOffsetX);
                Assert.Equal(7d, Field<GridppReport>(form, "GridReport").Printer.PrintOffsetY);
            });

            // Clearing the static list before reading forces the saved setting to come back from
            // the registry rather than from memory. It should come back as one entry keyed by
            // template T1, with float offsets.
            StaticData.PrinterSettings = null;
            RegistryHelper.ReadPrinterSetting();
            PrinterSetting saved = StaticData.PrinterSettings.Single();
            Assert.Equal(new object[] { "T1", "PDF", 5f, 7f }, new object[] { saved.ReportName, saved.PrinterName, saved.RightOffset, saved.DownOffset });

            // A new form for the same template should show the saved printer and offsets again
            // without any user action.
            form = Open(Message());
            OnUi(() =>
            {
                Assert.Equal("5", Field<TextBox>(form, "RightOffsetTextBox").Text);
                Assert.Equal("7", Field<TextBox>(form, "DownOffsetTextBox").Text);
                Assert.Equal("PDF", Field<AxComboBox>(form, "PrinterCombo").Text);
                Call(form, "ShowToolsPanel", null, null);
                Call(form, "HideToolsPanel", null, null);
                Assert.False(Field<GroupBox>(form, "SettingsGroup").Visible);
            });
            // StaticData is shared by all tests, so the in-memory list is emptied here.
            StaticData.PrinterSettings.Clear();
        }

        [Fact]
        public void ExportIsNamedFromThePatternOrFromTheReportType()
        {
            JObject message = Message();
            // The pattern's {No} is filled from the first data row, so the names start with A1-x.
            message["reportExportName"] = "{No}-x";
            PrintPreviewForm form = Open(message);
            // The first three export items each write their own file, and the expected names
            // differ only in the suffix after A1-x. Each file also holds the second row, so an
            // export covers all rows and not just the one used for its name.
            for (int i = 0; i < 3; i++)
                OnUi(() => Field<ContextMenu>(form, "ExportMenu").MenuItems[i].PerformClick());
            foreach (string name in new[] { "A1-x6364", "A1-x6376", "A1-x6388" })
            {
                Assert.Contains("A2\t3", File.ReadAllText(name));
                File.Delete(name);
            }

            message.Remove("reportExportName");
            // Without a pattern, the export name is built from reportType instead.
            message["reportType"] = "RT";
            form = Open(message);
            OnUi(() => Field<ContextMenu>(form, "ExportMenu").MenuItems[1].PerformClick());
            Assert.True(File.Exists("RT6358V16376"));
            File.Delete("RT6358V16376");

            // With no data row to fill the pattern from, the name falls back to the report type.
            message = Message("[]");
            message["reportExportName"] = "{No}-x";
            message["reportType"] = "RT";
            form = Open(message);
            OnUi(() => Field<ContextMenu>(form, "ExportMenu").MenuItems[1].PerformClick());
            Assert.True(File.Exists("RT6358V16376"));
            File.Delete("RT6358V16376");
        }

        [Fact]
        public void UploadSwapsInTheServersNextReportAndConfirmRemovesTheRow()
        {
            JObject message = Message();
            // This userInfo entry also makes IsSystem true in the decryption test. With it, the
            // grid menu's delete item is shown; without it, the last check finds the item hidden.
            message["userInfo"] = new JObject { ["4740"] = "4754" };
            PrintPreviewForm form = Open(message);
            var menu = Field<ContextMenu>(form, "GridContextMenu");
            var reports = Field<List<Report>>(form, "ReportPages");
            MessageBoxes.Clear();
            // Upload replaces the current report with the one the server returns (T9) in place,
            // keeps T2, and shows one message. A second upload finds no further report and shows
            // the server's no-more text instead.
            OnUi(() => menu.MenuItems[0].PerformClick());
            Assert.Equal(new[] { "T9", "T2" }, reports.Select(r => r.Xf_logo));
            Assert.Equal("T9", OnUi(() => Field<ParamData>(form, "ReportParams").DefaultRepName));
            Assert.Equal(new[] { "6626" }, MessageBoxes);
            OnUi(() => menu.MenuItems[0].PerformClick());
            Assert.Equal("下一条没有了", MessageBoxes.Last());

            Assert.True(menu.MenuItems[1].Visible);
            var grid = Field<DataGridView>(form, "ReportGrid");
            // The second row is selected before deleting. The removed report is therefore T2 (Id
            // 2), and the parameters stay on T9.
            OnUi(() => grid.CurrentCell = grid.Rows[1].Cells[0]);
            OnUi(() => menu.MenuItems[1].PerformClick());
            Assert.Equal(new[] { "T9" }, reports.Select(r => r.Xf_logo));
            Assert.Equal("T9", OnUi(() => Field<ParamData>(form, "ReportParams").DefaultRepName));
            Assert.StartsWith("/6680 {\"Id\":2", Posts().Last());

            // A report the server does not hold is refused with its reason, and the row stays.
            message["reportList"][0]["Auto_id"] = 5;
            form = Open(message);
            // The server's refusal text is shown as it is, and the list still holds both reports.
            OnUi(() => Field<ContextMenu>(form, "GridContextMenu").MenuItems[1].PerformClick());
            Assert.Equal("no report 5", MessageBoxes.Last());
            Assert.Equal(2, Field<List<Report>>(form, "ReportPages").Count);

            form = Open(Message());
            Assert.False(Field<ContextMenu>(form, "GridContextMenu").MenuItems[1].Visible);
        }

        [Fact]
        public void PriceModeAndPriceInfoDecideHowPricesAndAmountsShow()
        {
            JObject message = Message("[{\"No\":\"A1\",\"6006\":2,\"6086\":6}]");
            // The priceInfo formats turn 2 into 2.00 and 6 into 6.000, and its flag set to true
            // lets both values show.
            message["priceInfo"] = JObject.Parse("{\"5922\":{\"6234\":\"0.00\",\"6246\":\"0.000\"},\"6208\":true}");
            PrintPreviewForm form = Open(message);
            Assert.Contains("A1\t2.00\t6.000", Shown(form));
            try
            {
                // Mode 1 blanks the 6006 column only; mode 2 blanks both columns. The mode lives
                // in StaticData, so the finally block sets it back to 0 for other tests.
                OnUi(() => Field<AxComboBox>(form, "PriceModeCombo").ListIndex = 1);
                Run(form, "ApplyPriceDisplayMode", null, null);
                Assert.Contains("A1\t\t6.000", Shown(form));
                OnUi(() => Field<AxComboBox>(form, "PriceModeCombo").ListIndex = 2);
                Run(form, "ApplyPriceDisplayMode", null, null);
                // Newlines become carriage returns so that "A1\t\t\r" matches the line end whether
                // the generated text uses \r\n or \n.
                Assert.Contains("A1\t\t\r", Shown(form).Replace("\n", "\r"));
            }
            finally
            {
                StaticData.PriceAmountDisplayMode = 0;
            }

            // With the flag false, both columns are blank even in mode 0.
            message["priceInfo"]["6208"] = false;
            Assert.Contains("A1\t\t\r", Shown(Open(message)).Replace("\n", "\r"));
        }

        [Fact]
        public void DesignerNeedsTheFlagAtIndexNineRefusesLockedTemplatesAndItsSaveReloads()
        {
            string template = Path.Combine(ParamData.TemplateFolder, "T1.grf");
            Directory.CreateDirectory(ParamData.TemplateFolder);
            // The template starts with the title Old, so the later check on New proves the
            // designer's save was read back.
            File.WriteAllText(template, "{\"Title\":\"Old\"}");
            PrintPreviewForm form = Open(Message());
            var style = Field<AxPushButton>(form, "StyleButton");
            OnUi(() =>
            {
                // With empty permissions there is no design menu and the style button stays
                // normal. A '1' at index 9 of Permissions is what makes BuildMenus create the
                // menu.
                Assert.Null(Get(form, "DesignMenu"));
                Assert.Equal(XtremeSuiteControls.PushButtonStyle.xtpButtonNormal, style.Style);
                Field<ParamData>(form, "ReportParams").Permissions = "0000000001";
                style.Style = XtremeSuiteControls.PushButtonStyle.xtpButtonDropDown;
                Call(form, "BuildMenus");
                Assert.Equal(XtremeSuiteControls.PushButtonStyle.xtpButtonDropDown, style.Style);
                Field<ContextMenu>(form, "DesignMenu").MenuItems[0].PerformClick();
            });
            // The menu click stores the opened designer in the form's reportDesignForm field,
            // which is read here.
            var designer = Field<ReportDesignForm>(form, "reportDesignForm");
            OnUi(() =>
            {
                designer.Controls.OfType<TextBox>().Single().Text = "{\"Title\":\"New\"}";
                designer.SaveReport();
            });
            // The designer's save event makes the form reload the template. It also stores the
            // designer's machine name in the first report's Pic.
            Assert.StartsWith("New", Shown(form));
            Assert.Equal(Environment.MachineName, Field<List<Report>>(form, "ReportPages")[0].Pic);

            // A read-only template counts as locked, so the design click shows a message and keeps
            // the earlier designer. The finally block clears the attribute first, because
            // File.Delete throws on a read-only file.
            File.SetAttributes(template, FileAttributes.ReadOnly);
            try
            {
                MessageBoxes.Clear();
                Run(form, "OnDesignReportClick", null, null);
                Assert.Equal(new[] { "6320" }, MessageBoxes);
                Assert.Same(designer, OnUi(() => Field<ReportDesignForm>(form, "reportDesignForm")));
            }
            finally
            {
                File.SetAttributes(template, FileAttributes.Normal);
                File.Delete(template);
            }
        }

        [Fact]
        public void PrintButtonPrintsAndTellsThePage()
        {
            File.Delete(Printed);
            PrintPreviewForm earlier = OnUi(Current);
            // The page waits for one reply. The print button should both print and answer the page
            // with success.
            using (var page = new Page(Message()))
            {
                WaitFor(() => Current() != earlier && Current().Visible);
                OnUi(() => Field<AxPushButton>(Current(), "PrintButton").PerformClick());
                WaitFor(() => page.Replies.Count == 1);
                Assert.Equal("{\"Success\":true}", page.Replies[0]);
            }
            Assert.Contains("A1\t2", File.ReadAllText(Printed));
            Assert.StartsWith("PDF\t", File.ReadAllText(Printed));
        }

        [Fact]
        public void ReportTextIsDecryptedOrTheParametersFallBackToEmpty()
        {
            MessageBoxes.Clear();
            // With empty strText, opening shows no message box, and ConnectionString and
            // Permissions are empty strings rather than null.
            PrintPreviewForm form = Open(Message());
            Assert.Empty(MessageBoxes);
            Assert.Equal(new[] { "", "" }, OnUi(() => new[] { Field<ParamData>(form, "ReportParams").ConnectionString, Field<ParamData>(form, "ReportParams").Permissions }));

            JObject message = Message();
            // Text that yields no parameters brings one message box and leaves ConnectionString
            // empty. IsSystem is still set from userInfo.
            message["strText"] = "QUJD";
            message["userInfo"] = new JObject { ["4740"] = "4754" };
            form = Open(message);
            Assert.Single(MessageBoxes);
            OnUi(() =>
            {
                Assert.Equal("", Field<ParamData>(form, "ReportParams").ConnectionString);
                Assert.True(Field<ParamData>(form, "ReportParams").IsSystem);
            });
        }

        [Fact]
        public void CompanyDetailsFillTheTemplatesTextBoxes()
        {
            string template = Path.Combine(ParamData.TemplateFolder, "T1.grf");
            Directory.CreateDirectory(ParamData.TemplateFolder);
            // Box a holds two tokens, replaced by Phone (4414) and Name (4396). Box b has a
            // DisplayScript and keeps its raw text. Box 6258 takes its text from the staticRemark
            // entry keyed by its name.
            File.WriteAllText(template, "{\"TextBoxes\":[{\"Name\":\"a\",\"Text\":\"Tel 4414 / 4396\"},{\"Name\":\"b\",\"Text\":\"4414\",\"DisplayScript\":\"x\"},{\"Name\":\"6258\",\"Text\":\"4414\"}]}");
            try
            {
                JObject message = Message();
                message["staticRemark"] = new JObject { ["6258"] = "Mapped" };
                PrintPreviewForm form = Open(message);
                OnUi(() =>
                {
                    // The form rendered once when it opened, before CompanyInfo was set, so
                    // DisplayReport is called again to apply the details.
                    Field<ParamData>(form, "ReportParams").CompanyInfo = new CompanyInfo { Phone = "123", Name = "Acme" };
                    Call(form, "DisplayReport", Field<List<Report>>(form, "ReportPages")[0]);
                });
                Assert.StartsWith("Tel 123 / Acme\n4414\nMapped\n", Shown(form).Replace("\r", ""));
            }
            finally
            {
                File.Delete(template);
            }
        }
    }
}
