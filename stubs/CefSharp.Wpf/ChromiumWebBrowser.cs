// Stand-in for CefSharp's WPF browser control, compile-level: it keeps the handlers and the address
// it is given and raises AddressChanged, but shows no page.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser),
            new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).AddressChanged?.Invoke(d, e)));

        public IContextMenuHandler MenuHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public BrowserSettings BrowserSettings { get; set; } = new BrowserSettings();
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new ObjectRepository();

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public event DependencyPropertyChangedEventHandler AddressChanged;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        /// <summary>
        /// This stub runs nothing, while CefSharp runs the script in the page's main frame.
        /// </summary>
        public void ExecuteScriptAsync(string script)
        {
        }

        /// <summary>
        /// This stub opens nothing, where CefSharp opens the developer tools window.
        /// </summary>
        public void ShowDevTools()
        {
        }

        private class ObjectRepository : IJavascriptObjectRepository
        {
            private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

            public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
            {
                objects[name] = objectToBind;
            }
        }
    }
}
