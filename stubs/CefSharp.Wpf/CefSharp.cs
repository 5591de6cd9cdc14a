// Stand-in for CefSharp (the Chromium browser engine), compile-level: the handler interfaces,
// settings and callbacks the ERP shell uses. There is no browser behind them; WPF does not run here.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public interface IWebBrowser
    {
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IRunContextMenuCallback
    {
    }

    public interface IJsDialogCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(bool success, string userInput);
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
    }

    public enum CefJsDialogType
    {
        Alert,
        Confirm,
        Prompt
    }

    public enum CefMenuCommand
    {
        NotFound = -1
    }

    [Flags]
    public enum CefEventFlags
    {
        None = 0
    }

    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public enum LogSeverity
    {
        Default,
        Disable = 99
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IJsDialogHandler
    {
        bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback);
        void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
        void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync, BindingOptions options);
    }

    public class BrowserSettings
    {
        public CefState Plugins { get; set; }
        public CefState WebSecurity { get; set; }
        public string DefaultEncoding { get; set; }
        public string AcceptLanguageList { get; set; }
    }

    public abstract class CefSettingsBase
    {
        public string Locale { get; set; }
        public string AcceptLanguageList { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string CachePath { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public class CefSettings : CefSettingsBase
    {
    }

    public static class Cef
    {
        /// <summary>
        /// This stub only returns true and starts nothing, while CefSharp starts the Chromium
        /// engine with these settings and returns false when that fails.
        /// </summary>
        public static bool Initialize(CefSettingsBase settings)
        {
            return true;
        }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }
}
