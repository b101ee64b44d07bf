/*
 * Descriptive labels for a print job, passed alongside the document.
 */
namespace CyvoFen.OrderEntry.PrinterManagement
{
    public class PrintDocumentDetails
    {
        public PrintDocumentDetails()
        {
            // Defaults to "UNK" and an empty string, so fields start non-null until a caller
            // overwrites them.
            OutputType = "UNK";
            CheckNumber = "UNK";
            MetaData = "";
        }

        public string OutputType { get; set; }
        public string CheckNumber { get; set; }
        public string MetaData { get; set; }
    }
}
