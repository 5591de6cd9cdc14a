/*
 * Finds and installs a newer version in two steps that share pendingUpdateUrl. CheckUpdate stores
 * the server's address for a newer version, or null when there is none. StartUpdate, when that
 * field is set, runs updatesave\Update.exe with the address, stops the tray icon and ends the
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CheckUpdate;

namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// The update check at start and from the tray menu; a newer version found is installed by
    /// StartUpdate, which the socket runs before each message.
    /// </summary>
    public static class VersionUpdateHelper
    {
        private static string pendingUpdateUrl;

        public static void CheckUpdate(bool showResult)
        {
            try
            {
                string url = string.Empty;
                // A check that throws skips this assignment, so an address found by an earlier
                // check stays pending.
                pendingUpdateUrl = new CheckUpdateUtil().Start(ref url) ? url : null;
                if (!showResult)
                    return;
                // Only a check shown to the user installs at once; a quiet check waits for the
                // next StartUpdate call.
                if (pendingUpdateUrl != null)
                    StartUpdate();
                else
                    MessageBox.Show("当前已是最新版本", "升级提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                if (showResult)
                    MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public static void StartUpdate()
        {
            if (pendingUpdateUrl == null)
                return;
            MessageBox.Show("发现新版本，即将启动升级器", "升级提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updatesave", "Update.exe");
            if (!File.Exists(updater))
            {
                MessageBox.Show("缺少升级器", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The address stays pending, so every later StartUpdate call shows both messages
                // again until the updater is there.
                return;
            }
            Process.Start(updater, pendingUpdateUrl);
            NotifyIconHelper.Stop();
            Environment.Exit(0);
        }
    }
}
