/*
 * A centred window whose one label fills it and shows the product name and version taken from the
 * assembly's attributes.
 */
using System.Windows.Forms;

namespace Quavalix.journeyerp
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Text = "关于与版本升级";
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Text = Application.ProductName + " " + Application.ProductVersion });
        }
    }
}
