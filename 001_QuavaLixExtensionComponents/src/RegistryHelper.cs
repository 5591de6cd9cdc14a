/*
 * Sets up machine and shared static state at startup. It registers a "cmonodesignfile" class whose
 * icon and open command point at FormDesigner.exe in the base directory. It chooses an ODBC driver
 * name from config or from installed drivers, saving it back to AppConfig.xml. It loads printer
 * settings from printsetting.json into StaticData and adds or removes a Run entry for the entry
 * assembly. Most failures are caught and ignored, so callers get no error and must inspect the
 * resulting registry or StaticData state.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using System.Runtime.CompilerServices;
using QuavaLix.ERP.Windows;

namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// 注册表相关
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// 写入注册表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriterRegistryInfo()
        {
            // Any registry error, such as lacking write access to HKEY_CLASSES_ROOT, is swallowed,
            // so registration then silently does nothing.
            try
            {
                string file = "";
                //想要注册的后缀名
                using RegistryKey existing = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("cmonodesignfile", RegistryKeyPermissionCheck.ReadSubTree);
                // An existing key counts as already registered, and its values are never checked
                // or rewritten, so a moved install keeps the old executable path.
                if (existing != null)
                {
                    return;
                }
                // The designer executable is expected beside the running application, and its
                // existence is not checked here.
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FormDesigner.exe");

                using RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("cmonodesignfile", RegistryKeyPermissionCheck.ReadWriteSubTree);
                // The empty value name writes the key's default value.
                key?.SetValue(string.Empty, "cmonodesignfile");                      //右击名称
                key?.SetValue("BrowserFlags", String.Empty);

                using RegistryKey nodeSubKey = key?.CreateSubKey("DefaultIcon", RegistryKeyPermissionCheck.ReadWriteSubTree);//设置菜单左侧图标路径
                // Pointing DefaultIcon at the executable takes the icon from that file.
                nodeSubKey?.SetValue(string.Empty, file);

                using RegistryKey shellKey = key?.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey subKey = shellKey?.CreateSubKey("open", RegistryKeyPermissionCheck.ReadWriteSubTree);
                using RegistryKey commandKey = subKey?.CreateSubKey("command");
                // Quoting both paths keeps a base directory or a document folder with spaces from
                // splitting the command; the document path replaces %1 after "/page=".
                commandKey?.SetValue(string.Empty, "\"" + file + "\" /page=\"%1\"");// 必须带引号
            }
            catch { }
        }

        /// <summary>
        /// 注册odbc Version的值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadOdbcVersion()
        {
            // The catch covers the config read and both registry probes, and any exception there
            // falls through to the fallback below.
            try
            {
                // A non-blank configured name wins, so nothing is probed and the config is not
                // rewritten.
                StaticData.OdbcDriverName = (string)ConfigFileUtil.GetConfigFileInfo("AppConfig.xml", "ReportSettings", 20, null, null, null);
                if (string.IsNullOrWhiteSpace(StaticData.OdbcDriverName) == false)
                {
                    return;
                }

                // A driver counts only if its Driver value names a file that exists; a missing key
                // or value gives an empty string and File.Exists returns false.
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey("Software\\ODBC\\ODBCINST.INI\\SQL Server Native Client 12.0", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    var regkey2012 = regkey?.GetValue("Driver");
                    if (File.Exists(Convert.ToString(regkey2012)))
                    {
                        StaticData.OdbcDriverName = "SQL Server Native Client 12.0";
                        ConfigFileUtil.WriteConfigFile("AppConfig.xml", "ReportSettings", StaticData.OdbcDriverName, null, null);
                        return;
                    }
                }

                // Plain "SQL Server" is probed only after Native Client 12.0 was not found.
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey("Software\\ODBC\\ODBCINST.INI\\SQL Server", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    var regkey2000 = regkey?.GetValue("Driver");
                    if (File.Exists(Convert.ToString(regkey2000)))
                    {
                        StaticData.OdbcDriverName = "SQL Server";
                        ConfigFileUtil.WriteConfigFile("AppConfig.xml", "ReportSettings", StaticData.OdbcDriverName, null, null);
                        return;
                    }
                }
            }
            catch
            {
            }
            // This line is reached when the config is blank and neither probe found a driver file,
            // or on any exception. Native Client 11.0 is then assumed without checking, and the
            // following write is outside the try, so its failure propagates.
            StaticData.OdbcDriverName = "SQL Server Native Client 11.0";
            //再写入一遍

            ConfigFileUtil.WriteConfigFile("AppConfig.xml", "ReportSettings", StaticData.OdbcDriverName, null, null);
        }


        /// <summary>
        /// 读取打印设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadPrinterSetting()
        {
            // The path is built outside the try so the catch can delete the same file.
            string configPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printsetting.json");
            try
            {
                // A missing or blank file leaves StaticData.PrinterSettings unchanged.
                if (!File.Exists(configPath))
                {
                    return;
                }
                string jsonStr = File.ReadAllText(configPath);
                if (string.IsNullOrWhiteSpace(jsonStr))
                {
                    return;
                }
                // JSON text "null" deserializes to null, which is assigned as is.
                StaticData.PrinterSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PrinterSetting>>(jsonStr);
            }
            catch
            {
                // An unreadable or unparsable file is deleted so later starts do not fail on it
                // again, and any delete errors are ignored.
                try { File.Delete(configPath); } catch { }
            }
            try
            {
                // options.json is removed on every call, whether or not printer settings loaded.
                string optionsPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "options.json");
                if (File.Exists(optionsPath))
                {
                    File.Delete(optionsPath);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 设置注册表开机启动项
        /// </summary>
        /// <param name="enabled">开启或关闭</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAutoStartupItem(bool enabled)
        {
            // Writing under the machine-wide Run key normally needs administrator rights, and any
            // denial is swallowed.
            try
            {
                using RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (reg == null)
                {
                    return;
                }
                string keyName = "CMOnlineDesigner";
                string sPath = Assembly.GetEntryAssembly().Location;
                if (enabled)
                {
                    // The value is written only when the stored path differs, so repeated enabling
                    // does not rewrite it.
                    if (Convert.ToString(reg.GetValue(keyName)) != sPath)
                    {
                        reg.SetValue(keyName, sPath);
                    }
                }
                else
                {
                    // DeleteValue throws when the value is absent, and the catch turns that into a
                    // no-op.
                    reg.DeleteValue(keyName);
                }
            }
            catch
            {
            }
        }
    }

}
