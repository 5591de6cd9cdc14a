/*
 * Drives the running program through its tray menu and its WebSocket on port 8181, using the host
 * shared through TestApp. Menu clicks run on the UI thread through OnUi, and their effects are
 * read back from the saved config, from captured message box texts or from the open forms. Socket
 * tests send one message through Send, which holds the connection until a UI-side condition holds.
 * Because the host is shared and parallel runs are off, several tests put back what they change,
 * by clicking twice or by resetting the update version.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using FormDesign;
using Newtonsoft.Json.Linq;
using QuavaLix.ERP.Windows;
using QuavaLix.ExtensionComponents;
using Quavalix.journeyerp;
using Xunit;
using static QuavaLix.Tests.TestApp;

namespace QuavaLix.Tests
{
    public class TrayAndSocketTests
    {
        /// <summary>
        /// Single throws when no item, or more than one, has the given text.
        /// </summary>
        private static MenuItem TrayItem(string text) => NotifyIconHelper.ContextMenuItems.Single(m => m.Text == text);

        [Fact]
        public void HidingTheTrayIconIsSavedForTheNextStart()
        {
            // The icon field is private, so it is read by reflection to check its visibility
            // directly.
            var icon = (NotifyIcon)GetStatic(typeof(NotifyIconHelper), "NotifyIcon");
            OnUi(() => TrayItem("关闭界面").PerformClick());
            Assert.False(icon.Visible);
            // Hiding the icon also saves the AutoStartup setting, and the second click reverses
            // both, leaving the state as found.
            Assert.Equal("否", SysConfig.GetConfigFileInfo(o => o.AutoStartup));
            OnUi(() => TrayItem("关闭界面").PerformClick());
            Assert.True(icon.Visible);
            Assert.Equal("是", SysConfig.GetConfigFileInfo(o => o.AutoStartup));
        }

        [Fact]
        public void StartWithTheSystemIsSavedApartFromTheIcon()
        {
            MenuItem item = TrayItem("开机自动启动");
            // The starting state comes from whatever config earlier runs saved, so the expected
            // values are derived from it; the two clicks restore it.
            bool wasOn = item.Checked;
            OnUi(() => item.PerformClick());
            Assert.Equal(wasOn ? "否" : "是", SysConfig.GetConfigFileInfo(o => o.AutoStartupSoft));
            OnUi(() => item.PerformClick());
            Assert.Equal(wasOn ? "是" : "否", SysConfig.GetConfigFileInfo(o => o.AutoStartupSoft));
        }

        [Fact]
        public void UpdateCheckSaysWhetherANewerVersionExists()
        {
            MessageBoxes.Clear();
            OnUi(() => TrayItem("检查版本升级").PerformClick());
            Assert.Equal(new[] { "当前已是最新版本" }, MessageBoxes);
            MessageBoxes.Clear();
            SetUpdateVersion("9.0.0.0");
            try
            {
                OnUi(() => TrayItem("检查版本升级").PerformClick());
                // With a higher version on the server, the check shows the new-version box first
                // and then the one about the missing updater.
                Assert.Equal(new[] { "发现新版本，即将启动升级器", "缺少升级器" }, MessageBoxes);
            }
            finally
            {
                SetUpdateVersion("1.0.0.0");
                VersionUpdateHelper.CheckUpdate(false);
            }
        }

        [Fact]
        public void AboutOpensAgainAfterItWasClosed()
        {
            // Only visible About forms count, and SingleOrDefault fails if two are visible at
            // once.
            Func<AboutForm> about = () => Application.OpenForms.OfType<AboutForm>().SingleOrDefault(f => f.Visible);
            OnUi(() => TrayItem("关于与版本升级").PerformClick());
            WaitFor(() => about() != null);
            OnUi(() => about().Close());
            OnUi(() => TrayItem("关于与版本升级").PerformClick());
            WaitFor(() => about() != null);
            OnUi(() => about().Close());
        }

        [Fact]
        public void MessageWithoutStatusOpensTheTestWindow()
        {
            // A page that drops its connection without the closing handshake ends only that
            // connection: the next message is still served.
            using (var client = new TcpClient("127.0.0.1", 8181))
            {
                // Raw upgrade request. Reading the reply ensures the connection is established
                // before the TcpClient is disposed.
                byte[] upgrade = Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\nHost: 127.0.0.1:8181\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
                    + "Sec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n\r\n");
                client.GetStream().Write(upgrade, 0, upgrade.Length);
                client.GetStream().Read(new byte[1024], 0, 1024);
            }
            // A message without a status field must open the test window, which also shows that
            // the server still serves after the dropped connection.
            Send("{\"dt\":[]}", () => Application.OpenForms.OfType<TestForm>().Any(f => f.Visible));
            OnUi(() => Application.OpenForms.OfType<TestForm>().ToList().ForEach(f => f.Close()));
        }

        [Fact]
        public void StatusZeroOpensTheDesignerWithTheTableAndClosesTheEarlierOne()
        {
            Func<MainFormDesign> designer = () => (MainFormDesign)Get(Program, "designForm");
            // Status 0 with a one-row table. Json.NET reads the integer 1 as Int64, hence the 1L
            // compared below.
            var message = JObject.Parse("{\"status\":0,\"dt\":[{\"a\":1}],\"qxcs\":\"q\",\"token\":\"t\",\"url\":\"" + ServerUrl + "\",\"formCode\":\"F1\",\"role\":1}");
            MainFormDesign earlier = OnUi(designer);
            // Each send must put a new, visible designer in designForm, so after the second send
            // the first one can be checked as closed and disposed.
            Send(message, () => designer() != earlier && designer().Visible);
            MainFormDesign first = OnUi(designer);
            Send(message, () => designer() != first && designer().Visible);
            Assert.True(first.IsClose);
            Assert.True(first.IsDisposed);
            var table = OnUi(() => (DataTable)designer().Controls.OfType<DataGridView>().Single().DataSource);
            Assert.Equal(1L, table.Rows[0]["a"]);
            OnUi(() => designer().Close());
        }

        [Fact]
        public void FailedMessageIsLoggedWithItsTokenMasked()
        {
            // One log file per day, named by date, in the log folder under the base directory.
            string log = Path.Combine(BaseDir, "log", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // Unterminated JSON makes handling fail. The wait ends once the log shows the token
            // value replaced by asterisks.
            Send("{\"token\":\"secret\",", () => File.Exists(log) && File.ReadAllText(log).Contains("\"token\":\"***\""));
            Assert.DoesNotContain("secret", File.ReadAllText(log));
        }
    }
}
