/*
 * Holds the fixed English printer status texts as read-only static properties that return literal
 * strings. Three of them are composite format strings. The message title takes one value, and the
 * not-available-from text takes two, the start and end of the period.
 */
namespace CyvoFen.Core.Localization
{
    /// <summary>
    /// The printer status texts shown to the POS.
    /// </summary>
    public static class PrintResource
    {
        public static string QUEUED { get { return "Queued"; } }
        public static string REDIRECTED { get { return "Redirected"; } }
        public static string REDIRECTED_TO { get { return "Redirected to"; } }
        public static string FROM { get { return "from"; } }
        /// <summary>
        /// For example, string.Format with Kitchen gives "Printer Kitchen".
        /// </summary>
        public static string PRINTER_MESSAGE_TITLE { get { return "Printer {0}"; } }
        public static string PRINTER_ERROR_HASPAPERPROBLEM { get { return "The printer has a paper problem."; } }
        public static string PRINTER_ERROR_ISINERROR { get { return "The printer is in an error state."; } }
        public static string PRINTER_ERROR_ISDOOROPENED { get { return "The printer door is open."; } }
        public static string PRINTER_ERROR_ISOFFLINE { get { return "The printer is offline."; } }
        public static string PRINTER_ERROR_ISOUTOFMEMORY { get { return "The printer is out of memory."; } }
        public static string PRINTER_ERROR_ISOUTOFPAPER { get { return "The printer is out of paper."; } }
        public static string PRINTER_ERROR_ISOUTPUTBINFULL { get { return "The printer output bin is full."; } }
        public static string PRINTER_ERROR_ISNOTAVAILABLE { get { return "The printer is not available."; } }
        /// <summary>
        /// Needs two format arguments; string.Format with fewer throws a FormatException.
        /// </summary>
        public static string PRINTER_ERROR_ISNOTAVAILABLEFROMTIME { get { return "The printer is not available from {0} to {1}."; } }
        public static string PRINTER_ERROR_ISPAPERJAMMED { get { return "The printer has a paper jam."; } }
        public static string PRINTER_ERROR_ISPAUSED { get { return "The printer is paused."; } }
        public static string PRINTER_ERROR_NEEDUSERINTERVENTION { get { return "The printer needs user intervention."; } }
    }
}
