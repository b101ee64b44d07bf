/*
 * Chooses the receipt class for a receipt type and returns it ready for use. Where several types
 * share one class, the class receives either a flag or the type itself so it can vary its output.
 */
using CyvoFen.Core.DTO.Printing;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Receipts;

namespace Renrotec.PrintEngine.HTMLReport
{
    public class HTMLReceiptFactory
    {

        /// <summary>
        /// Maps a receipt type to its class and initializes it. Types not listed return null
        /// without Initialize, so callers must check for null. PaidIn reuses PaidOutReceipt with
        /// the flag clear, and the three deposit types share DepositReceipt, which is told which one
        /// it is.
        /// </summary>
        public static IReceipt Create(ReceiptType type, IPrintableDocument printDocument)
        {
            IReceipt pass = null;
            switch (type)
            {
                // Kitchen, station, recall and bump tickets all share one layout class.
                case ReceiptType.Kitchen:
                case ReceiptType.KitchenStation:
                case ReceiptType.KitchenRecall:
                case ReceiptType.Bump:
                    pass = new KitchenReceipt(printDocument);
                    break;
                case ReceiptType.KitchenComponent:
                case ReceiptType.KitchenComponentProgress:
                    pass = new KitchenComponentReceipt(printDocument);
                    break;
                case ReceiptType.TicketPunch:
                    pass = new TicketPunchReceipt(printDocument);
                    break;
                case ReceiptType.ServiceDisplayMessage:
                    pass = new ServiceDisplayMessageReceipt(printDocument);
                    break;
                // Guest receipts, guest checks, checks and check-outs share GuestReceipt, and its
                // constructor receives no type.
                case ReceiptType.GuestReceipt:
                case ReceiptType.GuestCheck:
                case ReceiptType.Check:
                case ReceiptType.CheckOut:
                    pass = new GuestReceipt(printDocument);
                    break;
                case ReceiptType.GuestSignableCCChit:
                    pass = new GuestSignableCreditCardChitReceipt(printDocument);
                    break;
                case ReceiptType.PaidOut:
                case ReceiptType.PaidIn:
                    pass = new PaidOutReceipt(printDocument, (type == ReceiptType.PaidOut));
                    break;
                case ReceiptType.EndOfDayReceipt:
                    pass = new DepositReceipt(printDocument, ReceiptType.EndOfDayReceipt);
                    break;
                case ReceiptType.DepositKey:
                    pass = new DepositReceipt(printDocument, ReceiptType.DepositKey);
                    break;
                case ReceiptType.DepositEnvelope:
                    pass = new DepositReceipt(printDocument, ReceiptType.DepositEnvelope);
                    break;
            }

            if (pass != null)
            {
                // Initialize is called once here, right after construction.
                pass.Initialize();
            }
            return pass;
        }
    }
}
