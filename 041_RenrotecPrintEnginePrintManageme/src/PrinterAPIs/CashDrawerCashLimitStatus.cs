/*
 * Holds a status type number, a message and the Guid of the cash drawer concerned.
 */
using System;

namespace Renrotec.PrintEngine.PrintManagement.PrinterAPIs
{
    public class CashDrawerCashLimitStatus
    {
        public int StatusType { get; set; }
        public string Message { get; set; }
        public Guid DrawerId { get; set; }
    }
}
