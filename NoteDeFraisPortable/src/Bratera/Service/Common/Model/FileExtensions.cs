namespace Bratera.Service.Common.Model
{
    /// <summary>
    /// Known extensions for files
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// PDF file
        /// </summary>
        public const string Pdf = "pdf";

        /// <summary>
        /// XLSX file
        /// </summary>
        public const string Xlsx = "xlsx";

        /// <summary>
        /// XLS file
        /// </summary>
        public const string Xls = "xls";

        /// <summary>
        /// CSV file
        /// </summary>
        public const string Csv = "csv";

        /// <summary>
        /// JSON file
        /// </summary>
        public const string Json = "json";

        /// <summary>
        /// Ack files for EBICS
        /// </summary>
        public const string Tra = "tra";

        /// <summary>
        /// pnm image
        /// </summary>
        public const string Pnm = "pnm";

        /// <summary>
        /// ZIP file
        /// </summary>
        public const string Zip = "zip";

        /// <summary>
        /// Text file
        /// </summary>
        public const string Txt = "txt";

        /// <summary>
        /// Encoded clearing file
        /// </summary>
        public const string In = "in";

        /// <summary>
        /// XML file
        /// </summary>
        public const string Xml = "xml";

        /// <summary>
        /// ISO 20022 file
        /// </summary>
        public const string Cdf = "cdf";

        /// <summary>
        /// XPF file
        /// </summary>
        public const string Dat = "dat";

        /// <summary>
        /// HTML file
        /// </summary>
        public const string Html = "html";

        /// <summary>
        /// HTML file, a less common extension
        /// </summary>
        public const string Htm = "htm";

        /// <summary>
        /// JPG image
        /// </summary>
        public const string Jpg = "jpg";

        /// <summary>
        /// PNG image
        /// </summary>
        public const string Png = "png";

        /// <summary>
        /// PGP file
        /// </summary>
        public const string Pgp = "pgp";
    }
}
