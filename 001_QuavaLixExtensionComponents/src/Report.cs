/*
 * Holds one report record with no logic: each property reads and writes its own backing field
 * without validation.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace QuavaLix.ExtensionComponents
{
    public class Report
    {
        private int _auto_id;
        private int _mx_type;
        private string _remark;
        private string _rep_type;
        private string _xf_logo;
        private string _pic;
        /// <summary>
        /// Auto_id and Mx_type start at zero, and every string property starts null until set.
        /// </summary>
        public int Auto_id { get => _auto_id; set => _auto_id = value; }
        public int Mx_type { get => _mx_type; set => _mx_type = value; }
        /// <summary>
        /// 报表名称
        /// </summary>
        public string Remark { get => _remark; set => _remark = value; }
        /// <summary>
        /// 报表类型AA批量，AB单张
        /// </summary>
        public string Rep_type { get => _rep_type; set => _rep_type = value; }
        public string Xf_logo { get => _xf_logo; set => _xf_logo = value; }
        public string Pic { get => _pic; set => _pic = value; }
       

        /// <summary>
        /// The empty constructor leaves all fields at their defaults.
        /// </summary>
        public Report()
        {
        }
    }
}
