/*
 * Hosts an embedded Chromium browser that opens a start page, then injects a script carrying the
 * user name, login data, an app id and a target URL built from the login JSON. The two-argument
 * constructor runs InitializeBrowser after InitializeComponent, because it configures the Browser
 * control. The parameterless constructor leaves appInfo null, so F12 does nothing there. Browser
 * events drive the rest: loads on the start page inject the script, a load at the target URL hides
 * the overlay, and one specific address closes the window back to login.
 */
namespace TelmeLor.ERP
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using CefSharp;
    using CefSharp.Wpf;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public partial class MainWindow : Window
    {
        private string UserName;
        private JObject loginInfo;
        private JObject appInfo;
        /// <summary>
        /// Set only by the AddressChanged handler. OnClosing reads it to show the login window
        /// again instead of asking before exiting.
        /// </summary>
        private bool closeRequested;

        public MainWindow()
        {
            this.InitializeComponent();
            this.closeRequested = false;
        }

        public MainWindow(JObject loginInfo, string userName)
        {
            this.InitializeComponent();
            this.UserName = userName;
            this.loginInfo = loginInfo;
            this.InitializeBrowser();
        }

        private static string GetString(int id)
        {
            return ResourceLookup.ResourceTextReader.GetString(id);
        }

        /// <summary>
        /// JsonConvert.ToString with a single-quote delimiter escapes quotes and backslashes and
        /// wraps the result in single quotes, and the Substring removes those wrappers. For
        /// example, a'b becomes 'a\'b', which leaves a\'b, safe between the script's own quotes.
        /// Null becomes empty.
        /// </summary>
        private static string EscapeJsString(string value)
        {
            var quoted = JsonConvert.ToString(value ?? string.Empty, '\'');
            return quoted.Substring(1, quoted.Length - 2);
        }

        private void InitializeBrowser()
        {
            var settings = new BrowserSettings();
            settings.Plugins = CefState.Enabled;
            settings.WebSecurity = CefState.Disabled;

            string url = GetString(1996);
            var jsScript = new StringBuilder();

            // The script runs when the frame has loaded, after DOMContentLoaded, so the body runs at
            // once then; on a page still loading it waits for that event.
            jsScript.AppendLine("(function (init) { if (document.readyState === 'loading') window.addEventListener('DOMContentLoaded', init); else init(); })((e) => {");
            // A missing "data" entry makes the indexer return null, and indexing that throws. A
            // non-object value fails the cast.
            this.appInfo = (JObject)this.loginInfo["data"][GetString(2084)];

            this.Title = "示例ERP-飞书" + this.appInfo[GetString(2110)]?.ToObject<string>() + GetString(2136);
            jsScript.AppendLine("window.userStrInfo = '" + EscapeJsString(this.UserName) + GetString(2236));
            // The serialized JSON is already a valid JavaScript object literal, so it is not
            // escaped like the string values.
            jsScript.AppendLine("window.loginInfo = " + JsonConvert.SerializeObject(this.appInfo) + GetString(2236));
            jsScript.AppendLine("window.feishuAppId = '" + EscapeJsString(this.loginInfo["data"][GetString(2394)].ToObject<string>()) + "';");

            // A missing "isDetail" key gives a null token, so the ToObject call throws. The branch
            // picks a detail URL built around an appInfo value, or a fixed suffix.
            if (this.appInfo["isDetail"].ToObject<bool>())
            {
                url += GetString(2444) + this.appInfo[GetString(2460)].ToObject<string>() + GetString(2472);
            }
            else
            {
                url += GetString(2514);
            }

            jsScript.AppendLine("window.targetUrl = '" + EscapeJsString(url) + "';");

            jsScript.AppendLine("window.isMobile = true;");
            jsScript.AppendLine("window.devMode = false;");
            jsScript.AppendLine("window.loginType = 'uniapp';");
            // These aliases read window.nodeAsync, the JsEvent object registered below under that
            // name.
            jsScript.AppendLine("window.postMsg = window.nodeAsync.postMsg;");
            jsScript.AppendLine("window.printImage = window.nodeAsync.printImage;");
            jsScript.AppendLine("window.getImage = window.nodeAsync.getImage;");
            jsScript.AppendLine(@"window.dispatchEvent(new Event('onLoad'));");
            jsScript.AppendLine(@"});");

            this.Browser.AllowDrop = true;

            this.Browser.MenuHandler = new MenuHandler();
            this.Browser.BrowserSettings = settings;
            this.Browser.BrowserSettings.DefaultEncoding = "utf-8";
            this.Browser.BrowserSettings.AcceptLanguageList = "zh-CN,en;q=0.9";

            this.Browser.DownloadHandler = new DownloadHandler();

            this.Browser.JsDialogHandler = new JsDialogHandler();

            CefSharpSettings.LegacyJavascriptBindingEnabled = false;

            this.Browser.JavascriptObjectRepository.Register("nodeAsync", new JsEvent(), isAsync: false, options: BindingOptions.DefaultBinder);

            // FrameLoadEnd compares against this same resource, so the script is injected only
            // while the start page is shown.
            this.Browser.Address = GetString(2692);

            this.Browser.AddressChanged += (s, e) =>
            {
                // Browser events can arrive off the UI thread, so Close is marshalled through the
                // Dispatcher. The flag is set before Close so that OnClosing sees it.
                if (e.NewValue?.ToString() == GetString(2912))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.closeRequested = true;
                        this.Close();
                    });
                }
            };

            this.Browser.FrameLoadEnd += (s, e) =>
            {
                // Browser.Address is read on the UI thread. url is the final value built above,
                // captured by this handler.
                this.Dispatcher.Invoke(() =>
                {
                    if (this.Browser.Address == GetString(2692))
                    {
                        this.Browser.ExecuteScriptAsync(jsScript.ToString());
                    }

                    if (this.Browser.Address == url)
                    {
                        // The one-second wait before hiding the overlay runs on a pool thread, so
                        // the UI stays responsive.
                        Task.Run(() =>
                        {
                            Thread.Sleep(1000);
                            this.Dispatcher.Invoke(() =>
                            {
                                this.Loading.Visibility = Visibility.Hidden;
                            });
                        });
                    }
                });
            };
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure to start this helper executable is swallowed, so the window opens
                // without it.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"resources/js", @"electron.exe"));
            }
            catch { }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (this.closeRequested)
            {
                LoginWindow.CurrentWindow?.Show();
                LoginWindow.CurrentWindow?.Activate();
            }
            else if (HandyControl.Controls.MessageBox.Ask(GetString(2768), null) != MessageBoxResult.OK)
            {
                e.Cancel = true;
            }
            else
            {
                Environment.Exit(0);
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Dev tools open only when appInfo is loaded and its targetUrl is "Bind". Errors,
                // such as a non-string value, are swallowed.
                if (this.appInfo == null || e.Key != Key.F12)
                {
                    return;
                }

                if (this.appInfo["targetUrl"]?.Value<string>() != "Bind")
                {
                    return;
                }

                this.Browser.ShowDevTools();
            }
            catch { }
        }
    }
}
