using System.Collections.Generic;

namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// Values read at start and shared by the forms for the life of the process.
    /// </summary>
    public static class StaticData
    {
        /// <summary>
        /// ODBC driver name that report connection strings start with.
        /// </summary>
        public static string OdbcDriverName;

        /// <summary>
        /// Printer settings per report, read from printsetting.json.
        /// </summary>
        public static List<PrinterSetting> PrinterSettings;

        /// <summary>
        /// Index of the price and amount display choice in the preview, 0 to 2.
        /// </summary>
        public static int PriceAmountDisplayMode;
    }
}
