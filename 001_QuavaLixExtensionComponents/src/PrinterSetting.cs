/*
 * Holds one report's printer name with its right and down float offsets.
 */
namespace QuavaLix.ExtensionComponents
{
    public class PrinterSetting
    {
        public string ReportName { get; set; }

        public string PrinterName { get; set; }

        public float RightOffset { get; set; }

        public float DownOffset { get; set; }
    }
}
