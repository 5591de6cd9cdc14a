/*
 * Handles JavaScript dialogs raised by pages in the embedded browser. Alerts and confirms appear
 * in a HandyControl message box whose title is resource string 274. Before-unload prompts are
 * accepted silently, and any other dialog type is left to CEF.
 */
using System.Runtime.CompilerServices;
using System.Windows;

using CefSharp;

internal class JsDialogHandler : IJsDialogHandler
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
    {
        // Lets the page leave without showing anything: the answer goes through the callback at
        // once, and true tells CEF so.
        using (callback)
        {
            // The user is never asked, so leaving or reloading the page always goes ahead.
            callback.Continue(true, string.Empty);
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool AllowUnload(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isReload, IJsDialogCallback callback)
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string message_text, string default_prompt_text, IJsDialogCallback callback, ref bool suppressMessage)
    {
        switch (dialogType)
        {
            case CefJsDialogType.Alert:
                HandyControl.Controls.MessageBox.Show(message_text, ResourceLookup.ResourceTextReader.GetString(274), MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                // The message box has already been shown and closed, so CEF is told to drop the
                // dialog without using the callback.
                suppressMessage = true;
                return false;
            case CefJsDialogType.Confirm:
                // A disposed callback cannot carry the answer back, so the dialog falls back to
                // CEF's default handling.
                if (callback.IsDisposed)
                {
                    return false;
                }
                using (callback)
                {
                    MessageBoxResult result = HandyControl.Controls.MessageBox.Show(message_text, ResourceLookup.ResourceTextReader.GetString(274), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None);
                    // The box blocks until the user answers. Yes confirms, and No or closing the
                    // box cancels.
                    callback.Continue(result == MessageBoxResult.Yes, string.Empty);
                    suppressMessage = false;
                    return true;
                }
            default:
                // Prompt dialogs end up here and get CEF's default handling.
                return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
    {
    }
}
