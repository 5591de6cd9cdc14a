// Stand-in for the Grid++ report engine (a renderer): it keeps the records it is fed and lays them
// out as plain text pages, a title and text boxes from a JSON template file on top. Export writes
// those pages into the named file; print appends them to printed.txt beside the program, the
// printer and offsets on the first line, then raises PrintEnd.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace gregn6Lib
{
    public enum GRViewerBorderStyle
    {
        grvbs3D
    }

    public enum GRToolControlType
    {
        grtctHand
    }

    public enum GRExportType
    {
        gretXLS,
        gretPDF,
        gretIMG
    }

    public interface IGRField
    {
        string Name { get; }
        string Format { get; set; }
        string DisplayText { get; set; }
    }

    public interface IGRTextBox
    {
        string Name { get; }
        string DisplayScript { get; }
        string DisplayText { get; set; }
    }

    public interface IGRExportOption
    {
        GRExportType ExportType { get; }
        string FileName { get; set; }
        bool ShowOptionDlg { get; set; }
    }

    public interface IGRPrinter
    {
        string PrinterName { get; set; }
        double PrintOffsetX { get; set; }
        double PrintOffsetY { get; set; }
    }

    public interface GridppReport
    {
        IGRPrinter Printer { get; }
        string Title { get; set; }
        event Action FetchRecord;
        event Action<IGRTextBox> TextBoxGetDisplayText;
        event Action<IGRField> FieldGetDisplayText;
        event Action<IGRExportOption> ExportBegin;
        event Action PrintEnd;

        /// <summary>Reads a template: {"Title": "...", "TextBoxes": [{"Name", "Text", "DisplayScript"}]}.</summary>
        bool LoadFromFile(string fileName);

        /// <summary>Takes the table's columns as fields and its rows as records.</summary>
        void LoadData(DataTable table);

        /// <summary>Fetches the records and lays out the pages.</summary>
        IList<string> Generate();

        void ExportDirect(GRExportType exportType, string fileName, bool showOptionDlg, bool doneOpen);
        void Print(bool showPrintDlg);
    }

    public class GridppReportClass : GridppReport
    {
        /// <summary>
        /// In this stub every page holds this fixed count of records, where Grid++ breaks pages by
        /// the report's layout.
        /// </summary>
        public const int RecordsPerPage = 20;

        private readonly List<TextBox> textBoxes = new List<TextBox>();
        private DataTable records;

        public IGRPrinter Printer { get; } = new ReportPrinter();
        public string Title { get; set; } = string.Empty;
        public event Action FetchRecord;
        public event Action<IGRTextBox> TextBoxGetDisplayText;
        public event Action<IGRField> FieldGetDisplayText;
        public event Action<IGRExportOption> ExportBegin;
        public event Action PrintEnd;

        public bool LoadFromFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
                return false;
            JObject template = JObject.Parse(File.ReadAllText(fileName));
            Title = template.Value<string>("Title") ?? string.Empty;
            textBoxes.Clear();
            foreach (JToken box in template["TextBoxes"] ?? new JArray())
                textBoxes.Add(new TextBox(box.Value<string>("Name"), box.Value<string>("Text"), box.Value<string>("DisplayScript")));
            return true;
        }

        public void LoadData(DataTable table)
        {
            records = table;
        }

        public IList<string> Generate()
        {
            records = null;
            FetchRecord?.Invoke();
            var header = new StringBuilder();
            if (!string.IsNullOrEmpty(Title))
                header.AppendLine(Title);
            foreach (TextBox box in textBoxes)
            {
                box.DisplayText = box.Text;
                TextBoxGetDisplayText?.Invoke(box);
                header.AppendLine(box.DisplayText);
            }
            var pages = new List<string>();
            DataRow[] rows = records?.Rows.Cast<DataRow>().ToArray() ?? new DataRow[0];
            for (int start = 0; start == 0 || start < rows.Length; start += RecordsPerPage)
            {
                var page = new StringBuilder(header.ToString());
                if (records != null)
                {
                    page.AppendLine(string.Join("\t", records.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in rows.Skip(start).Take(RecordsPerPage))
                        page.AppendLine(string.Join("\t", records.Columns.Cast<DataColumn>().Select(c => DisplayText(c.ColumnName, row[c]))));
                }
                pages.Add(page.ToString());
            }
            return pages;
        }

        /// <summary>
        /// This stub writes the text pages joined by form feeds whatever exportType says, and
        /// ignores showOptionDlg and doneOpen. Grid++ writes the chosen format, such as Excel, PDF
        /// or an image, and can show its options dialog and open the file when done.
        /// </summary>
        public void ExportDirect(GRExportType exportType, string fileName, bool showOptionDlg, bool doneOpen)
        {
            var option = new ExportOption { ExportType = exportType, FileName = fileName, ShowOptionDlg = showOptionDlg };
            ExportBegin?.Invoke(option);
            File.WriteAllText(Path.GetFullPath(option.FileName), string.Join("\f", Generate()), Encoding.UTF8);
        }

        /// <summary>
        /// This stub ignores showPrintDlg and appends the pages to printed.txt, where Grid++ sends
        /// the report to the printer and can show the print dialog first.
        /// </summary>
        public void Print(bool showPrintDlg)
        {
            var output = new StringBuilder();
            output.AppendLine(string.Format("{0}\t{1}\t{2}", Printer.PrinterName, Printer.PrintOffsetX, Printer.PrintOffsetY));
            output.AppendLine(string.Join("\f", Generate()));
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed.txt"), output.ToString(), Encoding.UTF8);
            PrintEnd?.Invoke();
        }

        private string DisplayText(string name, object value)
        {
            var field = new Field { Name = name, Format = string.Empty };
            FieldGetDisplayText?.Invoke(field);
            if (field.DisplayText != null)
                return field.DisplayText;
            if (value is IFormattable formattable && !string.IsNullOrEmpty(field.Format))
                return formattable.ToString(field.Format, null);
            return Convert.ToString(value);
        }

        private class TextBox : IGRTextBox
        {
            public TextBox(string name, string text, string displayScript)
            {
                Name = name;
                Text = text;
                DisplayScript = displayScript;
            }

            public string Name { get; }
            public string Text { get; }
            public string DisplayScript { get; }
            public string DisplayText { get; set; }
        }

        private class Field : IGRField
        {
            public string Name { get; set; }
            public string Format { get; set; }
            public string DisplayText { get; set; }
        }

        private class ExportOption : IGRExportOption
        {
            public GRExportType ExportType { get; set; }
            public string FileName { get; set; }
            public bool ShowOptionDlg { get; set; }
        }

        private class ReportPrinter : IGRPrinter
        {
            public string PrinterName { get; set; }
            public double PrintOffsetX { get; set; }
            public double PrintOffsetY { get; set; }
        }
    }
}
