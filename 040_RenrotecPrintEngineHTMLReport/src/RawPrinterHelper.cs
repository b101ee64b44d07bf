/*
 * Sends bytes to a Windows printer as one raw spooler job through winspool.drv, so the printer
 * receives them without driver rendering. SendStringToPrinter converts a string to ANSI bytes in
 * unmanaged memory and passes them to SendBytesToPrinter. That method opens the printer, starts a
 * document and a page, writes, and then undoes each step it began. Failures are logged at debug
 * level and thrown, with an invalid printer name raised as InvalidPrinterException.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security.Permissions;
using log4net;

namespace Renrotec.PrintEngine.HTMLReport
{
    public class RawPrinterHelper
    {
        protected static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ANSI entry points, so the printer name and document strings are marshalled as
        /// single-byte strings.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Level 1 tells the spooler the structure is a DOC_INFO_1, which DOCINFOA mirrors.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] RawPrinterHelper.DOCINFOA di);

        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// dwWritten receives the number of bytes the spooler accepted; the caller here uses only
        /// the return value.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        /// <summary>
        /// Returns true when the write succeeds and throws otherwise, so it never returns false.
        /// Each end or close call runs only if its matching open or start succeeded; for example, a
        /// failed StartPagePrinter still ends the document and closes the printer.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
        {
            Int32 dwWritten = 0;
            IntPtr hPrinter = new IntPtr(0);
            RawPrinterHelper.DOCINFOA documentinfoa = new RawPrinterHelper.DOCINFOA();
            bool flag = false;
            // The 'RAW' data type hands the bytes to the printer without driver processing;
            // pDocName is the name the spooler shows for the job.
            documentinfoa.pDocName = "RAW Document";
            documentinfoa.pDataType = "RAW";
            // The name is Unicode-normalized to form C before the ANSI call.
            if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                if (StartDocPrinter(hPrinter, 1, documentinfoa))
                {
                    if (StartPagePrinter(hPrinter))
                    {
                        // Only the write decides success; a failed open or start leaves flag
                        // false.
                        flag = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }
            if (!flag)
            {
                // The last Win32 error is read after the cleanup calls, and its code decides which
                // exception is thrown.
                int errorCode = Marshal.GetLastWin32Error();
                String exceptionString = GetErrorDescription(errorCode);
                Log.Debug(exceptionString);

                // An invalid name becomes an InvalidPrinterException carrying settings for that
                // name, so callers can tell a wrong printer apart from other spooler failures.
                if (errorCode == 1801) // ERROR_INVALID_PRINTER_NAME 
                {
                    PrinterSettings settings = new PrinterSettings()
                    {
                        PrinterName = szPrinterName
                    };
                    throw new InvalidPrinterException(settings);
                }
                else
                {

                    // Any other code throws a plain Exception whose message is the code and its
                    // description.
                    throw new Exception(exceptionString);
                }
            }

            return flag;
        }

        /// <summary>
        /// The count is the number of characters, which equals the ANSI byte count when each
        /// character converts to one byte. The unmanaged copy is freed in the finally block even
        /// when sending throws. Returns true, or lets the exception propagate.
        /// </summary>
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            IntPtr pBytes;
            Int32 dwCount;

            dwCount = szString.Length;
            pBytes = Marshal.StringToCoTaskMemAnsi(szString);
            try
            {
                SendBytesToPrinter(szPrinterName, pBytes, dwCount);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pBytes);
            }
            return true;
        }

        /// <summary>
        /// Sequential ANSI layout matching the Win32 DOC_INFO_1 fields in order. pOutputFile stays
        /// null, so output goes to the printer rather than to a file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }

        /// <summary>
        /// Turns a spooler error code into 'code: text'. For example, 1801 gives '1801: The printer
        /// name is invalid.' followed by a tab and the constant name. Codes outside 1797 to 1803
        /// read 'Unhandled exception'.
        /// </summary>
        private static string GetErrorDescription(int errorCode)
        {
            string description = string.Empty;

            switch (errorCode)
            {
                case 1797:
                    description = "The printer driver is unknown.\tERROR_UNKNOWN_PRINTER_DRIVER";
                    break;
                case 1798:
                    description = "The print processor is unknown.\tERROR_UNKNOWN_PRINTPROCESSOR";
                    break;
                case 1799:
                    description = "The specified separator file is invalid.\tERROR_INVALID_SEPARATOR_FILE";
                    break;
                case 1800:
                    description = "The specified priority is invalid.\tERROR_INVALID_PRIORITY";
                    break;
                case 1801:
                    description = "The printer name is invalid.\tERROR_INVALID_PRINTER_NAME";
                    break;
                case 1802:
                    description = "The printer already exists.\tERROR_PRINTER_ALREADY_EXISTS";
                    break;
                case 1803:
                    description = "The printer command is invalid.\tERROR_INVALID_PRINTER_COMMAND";
                    break;
                default:
                    description = "Unhandled exception";
                    break;
            }

            return string.Format("{0}: {1}", errorCode, description);
        }
    }
}
