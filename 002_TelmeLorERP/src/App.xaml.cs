using System.Windows;

namespace TelmeLor.ERP
{
    /// <summary>
    /// The shell's start: it opens the login window.
    /// </summary>
    public partial class App : Application
    {
    }
}
