/*
 * Opens a fixed web address with the shell and ignores any failure to launch it.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace TelmeLor.ERP
{
    public class JsEvent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartQuavaLixExtensionComponents()
        {
            try
            {
                // Combining with an empty string returns the address unchanged.
                Process.Start(Path.Combine("http://ch.vendor-portal.example/", ""));
            }
            catch
            {
            }
        }
    }
}
