/*
 * Runs the launcher as a single instance. A mutex named after the product decides whether this
 * process goes on. Registry data is then written and read, the printer-settings list is made
 * non-null, the tray icon and an update check start, and RunForm runs until it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuavaLix.ExtensionComponents;

namespace Launcher
{
    static class StartupProgram
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //allows running only one instance of application
            System.Threading.Mutex oMutex = null;
            Boolean OnlyInstance;

            // initiallyOwned is true, so the first process owns the mutex at once. OnlyInstance
            // comes back false when another process already created it, so this copy stops its
            // tray icon and exits with code 0.
            oMutex = new System.Threading.Mutex(true, Application.ProductName, out OnlyInstance);
            if (!OnlyInstance)
            {
                NotifyIconHelper.Stop();
                Environment.Exit(0);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            RegistryHelper.WriterRegistryInfo();
            RegistryHelper.ReadOdbcVersion();
            RegistryHelper.ReadPrinterSetting();

            if (StaticData.PrinterSettings == null)
                StaticData.PrinterSettings = new List<PrinterSetting>();

            NotifyIconHelper.Start();
            VersionUpdateHelper.CheckUpdate(false);
            Application.Run(new RunForm());

            // This call after Application.Run keeps oMutex referenced for the whole run, so its
            // name stays claimed until RunForm closes.
            oMutex.ReleaseMutex();
        }
    }
}
