/*
 * Holds fixed strings that name credit transaction kinds, each exposed as a static field so
 * callers can pick a code by name.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    class MercuryCreditTranCode
    {
         public static string Sale = "Sale";
         public static string EMVSale = "EMVSale";
         public static string Return = "Return";
         public static string EMVReturn = "EMVReturn";
         public static string PreAuth = "PreAuth";
         /// <summary>
         /// From here on, several values carry a ByRecordNo suffix that their field names leave
         /// out.
         /// </summary>
         public static string PreAuthCapture = "PreAuthCaptureByRecordNo";
         public static string VoidSale = "VoidSaleByRecordNo";
         public static string VoidReturn = "VoidReturnByRecordNo";
         public static string VoidAuth = "VoidAuth";
         public static string Adjust = "AdjustByRecordNo";
    }
}
