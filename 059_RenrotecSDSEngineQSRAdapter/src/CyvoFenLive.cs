/*
 * Turns one Check into a POSi check XML document and writes it under the given export path,
 * standing in for a POS terminal. The header, the item list and the payments are filled in that
 * order, with fixed terminal, server and cashier values. The table number and each item's number
 * and name come from DAL lookups. One timestamp taken at the start is reused for every date and
 * time field except the print and payment times. Any exception is logged and swallowed, so callers
 * get no failure signal and the file may not be written.
 */
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.SDSEngine.QSRAdapter.Emulation;

namespace Renrotec.SDSEngine.QSRAdapter
{
    /// <summary>The purpose of this is to emulate live orders so that we can continue to verify the OPERA export and print of orders.</summary>
    class CyvoFenLive
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void EmulatePOSiXMLOrder(Check c, POSiXMLType type, int costCenterId, string costCenterName, 
            string exportPath)
        {
            try
            {
                // Captured once so the business, transaction, open and send times all agree, even
                // if the run spans a minute boundary.
                var date = DateTime.Now;
                var posiXml = new POSiCheckXML();
                posiXml.CheckType = type;
                posiXml.Training = false;
                posiXml.StoreNumber = "1";
                posiXml.BusinessDate = date;
                posiXml.TransactionDate = date;
                posiXml.TransactionTime = date;

                var location = new LocationDal().SelectRecordById(c.SourceLocationId);
                // A missing check number becomes 0 here but 999 for ServerCheckNumber. A missing
                // location or ExternalCode gives table 0.
                posiXml.Check.Header = new CheckHeader
                {
                    GuestName = c.GuestName,
                    CheckNumber = c.CheckNumber ?? 0,
                    CheckOpenDate = date,
                    CheckOpenTime = date,
                    TerminalNumber = 1,
                    TerminalName = "RENROTEC",
                    TableNumber = location != null ? location.ExternalCode ?? 0 : 0,
                    CostCenter = costCenterId,
                    CostCenterName = costCenterName,
                    StationNumber = 1,
                    ServerNumber = 1,
                    ServerName = "RENROTECServer",
                    ServerCheckNumber = c.CheckNumber ?? 999,
                    NumberInParty = c.NumberInParty,
                    CheckTotal = c.Total,
                    TaxTotal = c.TaxTotal,
                    DiscountAmount = 0.00M,
                    DiscountCode = string.Empty,
                    DiscountName = string.Empty
                };
                // The print time is set only when the check was printed; otherwise the field keeps
                // whatever default CheckHeader gives it.
                if (c.PrintDateTime.HasValue)
                    posiXml.Check.Header.CheckPrintTime = c.PrintDateTime.Value;

                // The list exists only when there are order items. With none, Items is left as the
                // constructor left it and the loop below does nothing.
                if (c.OrderItems.Any())
                    posiXml.Check.Items = new List<Item>();

                // Items
                var miDal = new MenuItemDal();
                foreach (var oi in c.OrderItems)
                {
                    var section = new Item();
                    // One database lookup per order item. A missing menu item still yields a line,
                    // with number -1 and name "Invalid Item", so the item count matches the check.
                    var mi = miDal.SelectRecordById(oi.MenuItemId);
                    section.ItemNumber = mi != null ? mi.ExternalCode ?? -1 : -1;
                    section.ItemName = (mi != null) ? mi.Description : "Invalid Item";
                    section.MajorName = "MAJORNAME";
                    section.MajorNumber = 1;
                    section.MinorName = "MINORNAME";
                    section.MinorNumber = 1;
                    section.ScreenNumber = 1;
                    section.FullPrice = oi.Price;
                    section.NetPrice = oi.Price;
                    section.PrepSequence = 1;
                    section.PrepSequenceName = "PrepSequenceName";
                    // Uses the 24-hour "HH:mm" form, so 2:05 PM is written as "14:05".
                    section.SendTime = date.ToString("HH:mm");
                    posiXml.Check.Items.Add(section);
                }

                // Payment
                var separator = new PaymentHeader
                {
                    PaymentCheckNumber = c.CheckNumber ?? 999,
                    StationNumber = 1,
                    ServerNumber = 1,
                    ServerName = "RENROTECServer",
                    CashierNumber = 1,
                    CashierName = "RENROTECServer",
                    TerminalNumber = 1,
                    CashDrawer = 1,
                    ServerCheckNumber = c.CheckNumber ?? 999
                };
                if (c.PrintDateTime.HasValue)
                    separator.PaymentTime = c.PrintDateTime.Value;

                posiXml.Payment.PaymentHeader = separator; 

                // The list is created whenever any payment exists. If none pass the filter below,
                // PaymentDetail stays empty rather than unset.
                if (c.AppliedPayments.Any())
                    posiXml.Payment.PaymentDetail = new List<PayDetail>();
                // Only accepted purchase transactions are exported. Declined entries and other
                // transaction types are skipped.
                foreach (var p in c.AppliedPayments.Where(p => (p.PaymentStatus == AuthorizationStatus.Accepted
                    && p.TransactionType == DAL.DTO.Payments.TransactionType.Purchase)))
                {
                    var section = new PayDetail();
                    // Shifts the enum value up by one, so a member with underlying value 0 is
                    // written as 1.
                    section.PaymentType = (int)p.PaymentType + 1;
                    section.PaymentName = p.PaymentType.ToString();
                    section.PaymentAmount = p.Amount;
                    // For credit cards, the tendered amount equals the amount and the change is
                    // zero. Other types leave both fields unset.
                    if (p.PaymentType == PaymentType.CreditCard)
                    {
                        section.PaymentAmountTendered = p.Amount;
                        section.PaymentCashChange = 0.00M;
                    }
                    posiXml.Payment.PaymentDetail.Add(section);
                }

                // The file name is built from the check id and type, so the same check and type
                // map to the same file.
                var filename = POSiCheckXML.ExportFileName(c.CheckId, type, exportPath);
                POSiCheckXML.Save(posiXml, filename);
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the exception is not rethrown to the caller.
                Log.Error(ex);
            }
        }
    }
}
