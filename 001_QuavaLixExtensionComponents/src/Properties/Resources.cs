using System.Drawing;

namespace QuavaLix.ExtensionComponents.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The tray icon, a blank placeholder.
        /// </summary>
        internal static Icon NotifyIcon => new Icon(typeof(Resources).Assembly.GetManifestResourceStream("NotifyIcon.ico"));
    }
}
