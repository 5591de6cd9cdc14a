/*
 * Runs the program as a separate process in a scratch copy of the build folder and checks what its
 * start leaves behind. The test first seeds contrary state in the folder and the registry:
 * unparsable print settings, an options file, a config without report settings, an old Run value
 * and no file type key. Started is polled until every effect shows or about 30 seconds pass, and
 * then the process is killed. Each effect is asserted separately, so a failure names the missing
 * one.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace QuavaLix.Tests
{
    public class StartTests
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        [Fact]
        public void StartSavesTheDriverRegistersTheFileTypeAndRewritesTheStartupEntry()
        {
            string dir = Path.Combine(Path.GetTempPath(), "start-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(TestApp.BaseDir))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            // Content that is not valid JSON. The file is still expected to be gone after start.
            File.WriteAllText(Path.Combine(dir, "printsetting.json"), "not json");
            File.WriteAllText(Path.Combine(dir, "options.json"), "{}");
            File.WriteAllText(Path.Combine(dir, "AppConfig.xml"), "<configuration><AutoStartupSoft>否</AutoStartupSoft></configuration>");
            // Seeded so that its absence afterwards shows that the program rewrote the startup
            // entry.
            using (RegistryKey run = Registry.LocalMachine.CreateSubKey(RunKey))
                run.SetValue("CMOnlineDesigner", "old");
            // Deleted first, with throwOnMissing false, so any open command found later can only
            // come from this start.
            Registry.ClassesRoot.DeleteSubKeyTree("cmonodesignfile", false);

            using (Process program = Process.Start(new ProcessStartInfo("mono", "QuavaLixExtensionComponents.exe") { WorkingDirectory = dir, UseShellExecute = false }))
            {
                try
                {
                    // Up to 150 polls 200 ms apart, about 30 seconds. A timeout does not fail
                    // here; the asserts below do.
                    for (int i = 0; i < 150 && !Started(dir); i++)
                        Thread.Sleep(200);
                }
                finally
                {
                    // Killed in finally so the process is not left running even if polling throws.
                    program.Kill();
                }
            }
            Assert.Equal("SQL Server Native Client 11.0", XDocument.Load(Path.Combine(dir, "AppConfig.xml")).Root.Element("ReportSettings")?.Value);
            Assert.False(File.Exists(Path.Combine(dir, "options.json")));
            Assert.False(File.Exists(Path.Combine(dir, "printsetting.json")));
            using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"cmonodesignfile\shell\open\command"))
                Assert.Equal("\"" + Path.Combine(dir, "FormDesigner.exe") + "\" /page=\"%1\"", command?.GetValue(string.Empty));
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(RunKey))
                Assert.Null(run.GetValue("CMOnlineDesigner"));
        }

        /// <summary>
        /// Mirrors the final asserts but only looks for the ReportSettings text as a readiness
        /// signal. The command key is null-guarded because it may not exist yet, while the Run key
        /// was created by the test.
        /// </summary>
        private static bool Started(string dir)
        {
            using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"cmonodesignfile\shell\open\command"))
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(RunKey))
                return command?.GetValue(string.Empty) != null && run.GetValue("CMOnlineDesigner") == null
                    && !File.Exists(Path.Combine(dir, "options.json")) && File.ReadAllText(Path.Combine(dir, "AppConfig.xml")).Contains("ReportSettings");
        }
    }
}
