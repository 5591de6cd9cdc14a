/*
 * Empties the browser's right-click menu before it appears and declines every other context-menu
 * callback. As a result, the user sees no menu and no command is ever handled here.
 */
using System.Runtime.CompilerServices;
using CefSharp;
namespace TelmeLor.ERP
{
    public class MenuHandler : IContextMenuHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IContextMenuHandler.OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // An empty model makes CEF show no menu at all.
            model.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IContextMenuHandler.OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // Returning false leaves any command to CEF's default handling.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void IContextMenuHandler.OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IContextMenuHandler.RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false lets CEF run its default menu display, which shows nothing because
            // the model is empty.
            return false;
        }
    }
}
