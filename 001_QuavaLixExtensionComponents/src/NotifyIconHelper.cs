/*
 * Builds and drives the process's single system tray icon and its right-click menu, keeping icon
 * visibility and autostart in step with stored settings. Start must run first: it reads the
 * AutoStartup and AutoStartupSoft values, sets the icon, builds the menu, and re-applies the
 * autostart registry entry. One shared click handler routes every menu item by its Tag string.
 * Hidden and Show change visibility and write AutoStartup back, so the next Start restores the
 * same state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuavaLix.ERP.Windows;
using QuavaLix.ExtensionComponents.Properties;
using Quavalix.journeyerp;

namespace QuavaLix.ExtensionComponents
{
    public static class NotifyIconHelper
    {
        #region 变量

        private static readonly NotifyIcon NotifyIcon = new NotifyIcon();
        /// <summary>
        /// Replaced with a new instance when disposed, so the handler never shows a disposed form.
        /// </summary>
        private static AboutForm _About = new AboutForm();

        public static ContextMenu NotifyIconContextMenu = new ContextMenu();
        public static MenuItem[] ContextMenuItems;

        #endregion 变量

        #region 公共方法

        /// <summary>
        /// 系统通知区域需要显示的通知
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Start()
        {
            var visible = SysConfig.GetConfigFileInfo(o => o.AutoStartup) ?? "是";

            NotifyIcon.Visible = string.IsNullOrWhiteSpace(visible) || visible == "是";

            //托盘区设置菜单项

            NotifyIcon.Icon = Resources.NotifyIcon;
            NotifyIcon.Text = @"QuavaLix.ERP Service";

            //托盘区-右键
            EventHandler onMenuClick = (sender, args) =>
            {
                var mi = sender as MenuItem;
                if (mi == null) return;
                var tag = mi.Tag?.ToString();
                // Tags are routing keys, not state: "否" marks the show/hide item and "是" marks the
                // autostart item, whatever their checked state.
                if (tag == "否")
                {
                    // Checked means the icon is hidden; the toggle goes through Hidden or Show so
                    // the choice is persisted.
                    mi.Checked = !mi.Checked;
                    if (mi.Checked)
                    {
                        Hidden();
                    }
                    else
                    {
                        Show();
                    }
                }
                else if (tag == "是")
                {
                    var check = !mi.Checked;
                    mi.Checked = check;

                    SysConfig.SetConfigFileInfo(o => o.AutoStartupSoft, check ? "是" : "否");

                    RegistryHelper.SetAutoStartupItem(check);
                }
                else if (tag == "关于与版本升级")
                {
                    if (_About.IsDisposed)
                    {
                        _About = new AboutForm();
                    }
                    _About.Activate();
                    _About.Show();
                }
                else if (tag == "检查版本升级")
                {
                    VersionUpdateHelper.CheckUpdate(true);
                }
            };

            var show_hidden_mi = new MenuItem("关闭界面", onMenuClick);
            show_hidden_mi.Tag = @"否";
            // Mirrors the visibility decided above, so a hidden icon starts with this item
            // checked.
            show_hidden_mi.Checked = !NotifyIcon.Visible;

            var auto_boot_mi = new MenuItem("开机自动启动", onMenuClick);
            auto_boot_mi.Tag = @"是";

            var auto = SysConfig.GetConfigFileInfo(o => o.AutoStartupSoft) ?? "是";
            if (string.IsNullOrWhiteSpace(auto)) auto = "是";

            auto_boot_mi.Checked = auto == "是";

            // Runs on every Start, bringing the registry entry back in line with the stored
            // setting.
            RegistryHelper.SetAutoStartupItem(auto_boot_mi.Checked);

            var about_infos_mi = new MenuItem("关于与版本升级", onMenuClick);
            about_infos_mi.Tag = @"关于与版本升级";

            var check_version_mi = new MenuItem("检查版本升级", onMenuClick);
            check_version_mi.Tag = @"检查版本升级";

            // Items created with "-" render as separators in WinForms menus.
            ContextMenuItems = new MenuItem[]
            {
                show_hidden_mi,
                auto_boot_mi,
                new MenuItem("-"),
                check_version_mi,
                new MenuItem("-"),
                about_infos_mi
            };

            //添加菜单项到托盘

            NotifyIconContextMenu.MenuItems.AddRange(ContextMenuItems);

            NotifyIcon.ContextMenu = NotifyIconContextMenu;
        }

        /// <summary>
        /// 系统通知区域隐藏
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Stop()
        {
            try
            {
                //托盘区设置
                NotifyIcon.Visible = false;
                // The field is readonly, so the disposed icon cannot be replaced for the rest of
                // the process; any exception here is ignored.
                NotifyIcon.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// 系统通知区域隐藏
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Hidden()
        {
            NotifyIcon.Visible = false;

            SysConfig.SetConfigFileInfo(x => x.AutoStartup, "否");
        }

        /// <summary>
        /// 系统通知区域显示
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Show()
        {
            NotifyIcon.Visible = true;

            SysConfig.SetConfigFileInfo(x => x.AutoStartup, "是");
        }

        #endregion 公共方法
    }
}
