// Stand-in for the maker's form designer (FormDesigner.exe): a plain window that shows the table
// and the values it was opened with.
using System.Data;
using System.Windows.Forms;

namespace FormDesign
{
    public class MainFormDesign : Form
    {
        /// <summary>
        /// Set by the caller before it closes this window to open another one.
        /// </summary>
        public bool IsClose { get; set; }

        public MainFormDesign(DataTable dt, string qxcs, string url, string token, string formCode, int role)
        {
            Text = formCode;
            Width = 800;
            Height = 500;
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = dt, ReadOnly = true });
            Controls.Add(new Label { Dock = DockStyle.Top, Text = string.Join("  ", formCode, qxcs, url, role) });
        }
    }
}
