/*
 * Runs the login window and the start-up work around it. The constructor runs in a fixed order. It
 * shows the version label from cache/test.cache and refills the saved user name, plus the password
 * when "remember" was checked, from cache/user.cache. It then starts CefSharp with an emptied
 * browser cache. A login check posts the user name and an RSA-encrypted password. On a 200 code it
 * rewrites user.cache, hides this window and opens MainWindow with the reply. Once the window has
 * loaded, an update check may start the updater and exit the process.
 */
using CefSharp;
using CefSharp.Wpf;
using CheckUpdate;
using Masuit.Tools.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TelmeLor.ERP.Util;

namespace TelmeLor.ERP
{
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Set in the constructor to the most recently built instance, and never cleared here, so
        /// it still points to this window after it is hidden.
        /// </summary>
        public static Window CurrentWindow;

        public LoginWindow()
        {
            CurrentWindow = this;
            // Must come before the next two calls, because they write to controls such as
            // TestVersionPrompt and UserName, which InitializeComponent creates.
            InitializeComponent();
            this.ShowTestVersionPrompt();
            this.LoadLoginInfo();
            this.DataContext = new LoginViewModel();
            this.MouseDown += new MouseButtonEventHandler(this.Window_MouseDown);
            this.InitCefSettings();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoginWindow.StartUpdate();
        }

        private void LoadLoginInfo()
        {
            try
            {
                // GetFileName writes empty defaults when the file is missing. A first run
                // therefore parses User "", Checked false and leaves the fields empty.
                string fileName = GetFileName();
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    JObject saved = JObject.Parse(File.ReadAllText(fileName));
                    this.UserName.Text = saved["User"].Value<string>();
                    bool isChecked = saved["Checked"].Value<bool>();
                    this.UserChecked.IsChecked = new bool?(isChecked);
                    // Only a checked entry has a stored password. Unchecked saves write an empty
                    // one. Any parse or key error above is swallowed, leaving whatever was already
                    // filled in.
                    if (isChecked)
                        this.UserPassword.Password = UnprotectPassword(saved["Password"].Value<string>());
                }
            }
            catch
            {
            }
            try
            {
                // Starts Tools/Helper.exe under the base directory on every window construction.
                // If the file is missing or fails to start, the error is ignored.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools", "Helper.exe"));
            }
            catch
            {
            }
        }

        // A remembered password is kept protected for the current Windows user. One saved under the
        // earlier DES key is still read, and the next login saves it protected.
        private static string UnprotectPassword(string saved)
        {
            try
            {
                // Uses DPAPI with no extra entropy, matching CacheLoginInfo. Bad Base64 or data
                // that DPAPI cannot unprotect throws here and falls through to the DES path.
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(saved), null, DataProtectionScope.CurrentUser));
            }
            catch
            {
                // If this also throws, the exception reaches LoadLoginInfo's catch, so the
                // password box stays empty.
                return Encrypt.DesDecrypt(saved, "DES_KEY_PLACEHOLDER");
            }
        }

        private void InitCefSettings()
        {
            // Runs before Cef.Initialize so CEF starts on an empty cache directory. The path
            // matches CachePath below.
            this.DeleteErrorCache();
            CefSettings cefSettings = new CefSettings();
            cefSettings.Locale = "zh-CN";
            cefSettings.AcceptLanguageList = "zh-CN";
            cefSettings.LogSeverity = LogSeverity.Disable;
            // CEF reads its locale files from Language/locales beside the executable rather than
            // from its default place.
            string localesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "locales");
            cefSettings.CachePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", "browser");
            cefSettings.CefCommandLineArgs["lang"] = "zh-CN";
            cefSettings.CefCommandLineArgs.Add("disable-gpu", "1");
            cefSettings.CefCommandLineArgs.Add("locales-dir-path", localesPath);
            Cef.Initialize(cefSettings);
        }

        // Clears the browser's own cache; the login and version files beside it in cache/ stay.
        private void DeleteErrorCache()
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", "browser");
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            catch
            {
            }
        }

        private void Login_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter reuses the click handler. The handler never reads its sender or event
            // arguments, so passing nulls is harmless.
            if (e.Key == Key.Return)
                this.LoginBtn_Click(null, null);
        }

        private void LoginBtn_Click(object sender, RoutedEventArgs e)
        {
            string userName = UserName.Text;
            string password = UserPassword.Password;
            // The user name is checked before the password, so only the first missing field is
            // reported.
            if (string.IsNullOrWhiteSpace(userName))
            {
                Prompt.Content = "用户名不能为空";
                return;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                Prompt.Content = "密码不能为空";
                return;
            }
            // The button is disabled while the request runs. Both result branches lead to the
            // re-enable at the end.
            this.LoginBtn.IsEnabled = false;
            Prompt.Content = "请求中…";
            // Only the encrypted form is sent. The plain password is kept to be cached locally
            // through DPAPI.
            string encryptedPassword = RsaCrypt.RSAEncrypt(password, "RSA_PUBLIC_KEY_PLACEHOLDER");
            JObject reply = HttpUtil.Request("http://203.0.113.10:81/up/Api/Login", new
            {
                UserName = userName,
                PassWord = encryptedPassword
            }, string.Empty, "application/json;charset=utf-8", 10000);
            // Any code other than 200 shows the server's Msg text, and the window stays open.
            if (reply["Code"].ToObject<int>() == 200)
            {
                // GetValueOrDefault turns an indeterminate checkbox (null) into false, so no
                // password is stored in that case.
                this.CacheLoginInfo(userName, password, UserChecked.IsChecked.GetValueOrDefault());
                // Hidden rather than closed, so this window and CurrentWindow stay alive behind
                // MainWindow.
                this.Hide();
                new MainWindow(reply, userName).Show();
            }
            else
            {
                HandyControl.Controls.MessageBox.Show(this, reply["Msg"].Value<string>(), "提示", MessageBoxButton.OK,
                    MessageBoxImage.Hand, MessageBoxResult.None);
            }
            this.LoginBtn.IsEnabled = true;
            Prompt.Content = string.Empty;
        }

        private void CacheLoginInfo(string user, string password, bool isSaved)
        {
            try
            {
                string fileName = GetFileName();
                if (string.IsNullOrWhiteSpace(fileName))
                    return;
                // FileMode.Create below replaces the whole file. The user name is saved in every
                // case, but the password is saved only when isSaved is true, protected for the
                // current Windows user and Base64-encoded.
                var data = new
                {
                    User = user,
                    Password = isSaved ? Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser)) : string.Empty,
                    Checked = isSaved
                };
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
                FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                try
                {
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Flush();
                }
                finally
                {
                    if (fileStream != null)
                        fileStream.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Guarantees cache/user.cache exists, then returns its path. It returns an empty string
        /// when directory or file creation fails, and both callers then skip their file work.
        /// </summary>
        private string GetFileName()
        {
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string path = Path.Combine(baseDirectory, "cache");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                string fileName = Path.Combine(path, "user.cache");
                if (!File.Exists(fileName))
                {
                    // Seeds the file with an empty user, an empty password and Checked false,
                    // which is the same shape CacheLoginInfo writes.
                    FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                    try
                    {
                        string json = JsonConvert.SerializeObject(new
                        {
                            User = string.Empty,
                            Password = string.Empty,
                            Checked = false
                        });
                        byte[] bytes = Encoding.UTF8.GetBytes(json);
                        fileStream.Write(bytes, 0, bytes.Length);
                        fileStream.Flush();
                    }
                    finally
                    {
                        if (fileStream != null)
                            fileStream.Dispose();
                    }
                }
                return fileName;
            }
            catch
            {
            }

            return string.Empty;
        }

        private void ShowTestVersionPrompt()
        {
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string path = Path.Combine(baseDirectory, "cache");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                string fileName = Path.Combine(path, "test.cache");
                // Shows the Content value from an existing file. A file that lacks Content gives a
                // null label.
                if (File.Exists(fileName))
                {
                    this.TestVersionPrompt.Content =
                        JObject.Parse(File.ReadAllText(fileName)).Value<string>("Content");
                }
                else
                {
                    // When the file is missing, the default label is both shown and written, so
                    // later runs read it from disk.
                    FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                    try
                    {
                        string json = JsonConvert.SerializeObject(new
                        {
                            Content = "稳定版本"
                        });
                        this.TestVersionPrompt.Content = "稳定版本";
                        byte[] bytes = Encoding.UTF8.GetBytes(json);
                        fileStream.Write(bytes, 0, bytes.Length);
                        fileStream.Flush();
                    }
                    finally
                    {
                        if (fileStream != null)
                            fileStream.Dispose();
                    }
                }
            }
            catch
            {
                // Any I/O or JSON error falls back to the same default label.
                this.TestVersionPrompt.Content = "稳定版本";
            }
        }

        public static void StartUpdate()
        {
            try
            {
                string url = string.Empty;
                // Start tells whether to update and fills url through ref. The url then becomes
                // the updater's command-line argument.
                if (!new CheckUpdateUtil().Start(ref url))
                    return;
                MessageBox.Show("发现新版本，即将启动升级器", "升级提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updatesave\\Update.exe");
                if (!File.Exists(updater))
                {
                    MessageBox.Show("缺少升级器", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                Process.Start(updater, url);
                // Ends the process at once after launching the updater, without closing the
                // windows normally.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // Any failure in the check or the launch is only reported, and the login window
                // continues.
                MessageBox.Show(ex.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so other buttons return here.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            this.DragMove();
        }
    }
}
