using System;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Xml.Linq;

namespace QuavaLix.ERP.Windows
{
    /// <summary>
    /// Settings kept as elements of an XML file beside the program, each element named by its key.
    /// </summary>
    public static class ConfigFileUtil
    {
        /// <summary>
        /// Reads a setting; a missing file or key gives the default value.
        /// </summary>
        /// <param name="retries">Reads tried while another process holds the file.</param>
        /// <param name="section">Element that holds the key; null for the root.</param>
        /// <param name="attribute">Attribute that holds the value; null for the element's text.</param>
        public static object GetConfigFileInfo(string fileName, string key, int retries, string section, string attribute, object defaultValue)
        {
            XElement node = Find(Load(fileName, retries).Root, section, key);
            if (node == null)
                return defaultValue;
            return attribute == null ? node.Value : (string)node.Attribute(attribute) ?? defaultValue;
        }

        public static void WriteConfigFile(string fileName, string key, string value, string section, string attribute)
        {
            XDocument document = Load(fileName, 1);
            XElement parent = section == null ? document.Root : document.Root.Element(section);
            if (parent == null)
                document.Root.Add(parent = new XElement(section));
            XElement node = Find(parent, null, key);
            if (node == null)
                parent.Add(node = new XElement(key));
            if (attribute == null)
                node.Value = value ?? string.Empty;
            else
                node.SetAttributeValue(attribute, value);
            document.Save(GetPath(fileName));
        }

        private static XElement Find(XElement root, string section, string key)
        {
            XElement parent = section == null ? root : root.Element(section);
            return parent?.Element(key);
        }

        private static XDocument Load(string fileName, int retries)
        {
            string path = GetPath(fileName);
            for (int i = 1; ; i++)
            {
                try
                {
                    return File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
                }
                catch (IOException) when (i < retries)
                {
                    Thread.Sleep(50);
                }
            }
        }

        private static string GetPath(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }
    }

    /// <summary>
    /// The program's own settings in AppConfig.xml, named by the properties of SysConfigModel.
    /// </summary>
    public static class SysConfig
    {
        private const string FileName = "AppConfig.xml";

        public static string GetConfigFileInfo(Expression<Func<SysConfigModel, string>> property)
        {
            return (string)ConfigFileUtil.GetConfigFileInfo(FileName, GetName(property), 20, null, null, null);
        }

        public static void SetConfigFileInfo(Expression<Func<SysConfigModel, string>> property, string value)
        {
            ConfigFileUtil.WriteConfigFile(FileName, GetName(property), value, null, null);
        }

        private static string GetName(Expression<Func<SysConfigModel, string>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }

    public class SysConfigModel
    {
        /// <summary>
        /// Whether the tray icon is shown: "是" or "否".
        /// </summary>
        public string AutoStartup { get; set; }

        /// <summary>
        /// Whether the program starts with the system: "是" or "否".
        /// </summary>
        public string AutoStartupSoft { get; set; }
    }
}
