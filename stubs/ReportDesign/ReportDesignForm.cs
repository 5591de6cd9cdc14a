// Stand-in for the maker's report designer window: edits the text of the current template file and
// saves it, then raises SaveReportSuccess with the report's name and this machine's name.
using System;
using System.IO;
using System.Windows.Forms;

namespace ReportDesign
{
    public class ReportDesignForm : Form
    {
        public delegate void SaveReportSuccessHandle(string repName, string deviceId);

        private readonly ParamData paramData;
        private readonly TextBox templateText = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both };

        public event SaveReportSuccessHandle SaveReportSuccess;

        public ReportDesignForm(ParamData paramData)
        {
            this.paramData = paramData;
            Text = paramData.TemplateFileName;
            Width = 800;
            Height = 600;
            if (File.Exists(paramData.ReportPath))
                templateText.Text = File.ReadAllText(paramData.ReportPath);
            var saveButton = new Button { Dock = DockStyle.Bottom, Text = "Save" };
            saveButton.Click += (sender, e) => SaveReport();
            Controls.Add(templateText);
            Controls.Add(saveButton);
        }

        public void SaveReport()
        {
            Directory.CreateDirectory(ParamData.TemplateFolder);
            File.WriteAllText(paramData.ReportPath, templateText.Text);
            SaveReportSuccess?.Invoke(paramData.DefaultRepName, Environment.MachineName);
        }
    }
}
