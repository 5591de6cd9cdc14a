using System.Windows.Forms;

namespace QuavaLix.ExtensionComponents
{
    public partial class PrintPreviewForm : Form
    {
    }
}
