using System.Windows.Forms;

namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// Shown for a socket message that has no status, to see that the page reaches the program.
    /// </summary>
    public class TestForm : Form
    {
        public TestForm()
        {
            Text = "TestForm";
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
