// Stand-in for Datacap's DsiEMVX ActiveX control: no card device or host is here, so the control
// answers each TStream request itself, approving amounts up to 500.00 and declining larger ones.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DSIEMVXLib
{
    /// <summary>
    /// Unlike the real control, which returns what the device and processor answer, this one
    /// computes the reply from the request. Approval depends on Purchase alone, so 450.00 plus a
    /// 100.00 gratuity is approved with Authorize 550.00. AuthCode is "A" plus the purchase in
    /// cents, so 12.34 gives A1234.
    /// </summary>
    public class DsiEMVX
    {
        private const decimal ApprovalLimit = 500m;

        public string ProcessTransaction(string request)
        {
            return Reply(request);
        }

        internal static string Reply(string request)
        {
            var transaction = XDocument.Parse(request).Descendants("Transaction").First();
            Func<string, string> field = name => (string)transaction.Descendants(name).FirstOrDefault() ?? string.Empty;
            decimal purchase, gratuity;
            decimal.TryParse(field("Purchase"), NumberStyles.Number, CultureInfo.InvariantCulture, out purchase);
            if (!decimal.TryParse(field("Gratuity"), NumberStyles.Number, CultureInfo.InvariantCulture, out gratuity)) gratuity = 0m;
            var approved = purchase <= ApprovalLimit;
            var refNo = field("RefNo");
            var acct = field("AcctNo");
            var last4 = acct.Length >= 4 && acct.All(char.IsDigit) ? acct.Substring(acct.Length - 4) : "0026";
            return new XElement("RStream",
                new XElement("CmdResponse",
                    new XElement("ResponseOrigin", "Processor"),
                    new XElement("DSIXReturnCode", "000000"),
                    new XElement("CmdStatus", approved ? "Approved" : "Declined"),
                    new XElement("TextResponse", approved ? "AP" : "DECLINE"),
                    new XElement("UserTraceData", string.Empty)),
                new XElement("TranResponse",
                    new XElement("MerchantID", field("MerchantID")),
                    new XElement("AcctNo", "XXXXXXXXXXXX" + last4),
                    new XElement("CardType", "VISA"),
                    new XElement("TranCode", field("TranCode")),
                    new XElement("AuthCode", approved ? "A" + ((int)(purchase * 100)).ToString(CultureInfo.InvariantCulture) : string.Empty),
                    new XElement("InvoiceNo", field("InvoiceNo")),
                    new XElement("OperatorID", field("OperatorID")),
                    new XElement("RefNo", refNo),
                    new XElement("RecordNo", approved ? Guid.NewGuid().ToString("N") : string.Empty),
                    new XElement("Amount",
                        new XElement("Purchase", purchase.ToString("0.00", CultureInfo.InvariantCulture)),
                        new XElement("Gratuity", gratuity.ToString("0.00", CultureInfo.InvariantCulture)),
                        new XElement("Authorize", (approved ? purchase + gratuity : 0m).ToString("0.00", CultureInfo.InvariantCulture))),
                    new XElement("AcqRefData", approved ? "K" + refNo : string.Empty),
                    new XElement("ProcessData", string.Empty))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
