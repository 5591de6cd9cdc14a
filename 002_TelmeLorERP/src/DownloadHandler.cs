using CefSharp;

using System;
using System.Runtime.CompilerServices;

namespace TelmeLor.ERP
{
    /// <summary>
    /// 下载处理
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // A callback that is already disposed can no longer be continued, so the download is
            // left alone.
            if (callback.IsDisposed)
            {
                return;
            }
            // The using block disposes the callback once the save path has been handed over.
            using (callback)
            {
                // The suggested path puts the current Windows user name, without its domain, between
                // two resource strings, ahead of the page's file name. The save dialog still lets the
                // user change it.
                callback.Continue(ResourceLookup.ResourceTextReader.GetString(226) + Environment.UserName + ResourceLookup.ResourceTextReader.GetString(248) + downloadItem.SuggestedFileName, showDialog: true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
        }
    }
}
