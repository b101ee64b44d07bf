/*
 * Holds the transaction code strings for Mercury gift card requests; each field's value equals its
 * own name. The fields are static but not readonly, so assigning one changes it process-wide.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    internal class MercuryGiftTranCode
    {
        public static string Issue = "Issue";
        public static string Sale = "Sale";
        public static string Return = "Return";
        public static string VoidIssue = "VoidIssue";
        public static string VoidSale = "VoidSale";
        public static string VoidReturn = "VoidReturn";
        public static string Balance = "Balance";
        public static string NoNSFSale = "NoNSFSale";
    }
}
