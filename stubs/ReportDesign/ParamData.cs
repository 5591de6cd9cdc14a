// Stand-in for the maker's report designer library (ReportDesign): the parameters the preview hands
// to the designer. Templates are files named <DefaultRepName>.grf in the Reports folder beside the
// program; a read-only template file is a locked one, and system users may edit every template.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace ReportDesign
{
    public class CompanyInfo
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Website { get; set; }
        public string ShortName { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string Abbreviation { get; set; }
        public byte[] Logo { get; set; }
    }

    public class ParamData
    {
        public static readonly string TemplateFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports");

        public string ConnectionString { get; set; }
        public string DefaultRepName { get; set; }
        public string ReportType { get; set; }
        public string Permissions { get; set; }
        public string ListName { get; set; }
        public DataTable DataList { get; set; }
        public string OssAccessKeyId { get; set; }
        public string OssAccessKeySecret { get; set; }
        public string OssObjectNamePrefix { get; set; }
        public bool IsSystem { get; set; }
        public CompanyInfo CompanyInfo { get; set; }

        public string TemplateFileName => string.IsNullOrWhiteSpace(DefaultRepName) ? string.Empty : DefaultRepName + ".grf";

        public string ReportPath => string.IsNullOrWhiteSpace(DefaultRepName) ? string.Empty : Path.Combine(TemplateFolder, TemplateFileName);

        public bool CanEditAllTemplates => IsSystem;

        public IEnumerable<string> LockedTemplateNames =>
            Directory.Exists(TemplateFolder)
                ? Directory.GetFiles(TemplateFolder, "*.grf")
                    .Where(f => (File.GetAttributes(f) & FileAttributes.ReadOnly) != 0)
                    .Select(f => Path.GetFileName(f).Split('.')[0])
                    .ToList()
                : new List<string>();
    }
}
