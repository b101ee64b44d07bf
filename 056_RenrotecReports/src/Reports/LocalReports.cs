/*
 * Builds sales, payment, labor and menu reports from user sessions, checks, paid-outs, cash-outs
 * and labor records, then either opens each result in Excel through an XML template name or writes
 * it to CSV for the requested dates. Most range reports follow one path: fetch the sessions for
 * the business dates, walk the sales, refund and paid-out checks with their items, adjustments or
 * payments, fold the values into records held in a dictionary or list, sort or group them, and
 * pass the container to Excel.OpenWithExcel or ExportToCSV. The DSR and server checkout reports
 * instead feed sessions, paid-outs and cash-outs into AreaSales and copy its totals into one
 * DsrElements, which DsrOutput turns into rows. Shared helpers load names and display orders
 * through DALHelper or DALCache and add up rounded price and count totals, keeping refund lines
 * apart from sales. The class has no fields, so every collection a report builds lives only for
 * that call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using Renrotec.Reports.DataAccessor;
using Renrotec.Reports.Classes;
using System.Windows.Forms;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI;
using static CyvoFen.Reporting.BI.Classes.CheckFilter;
using CyvoFen.Reporting.BI.DTO.Sales;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using Renrotec.Reports.Outputs;
using Renrotec.Reports.Classes.Cash;
using Renrotec.Reports.Classes.Check;
using Renrotec.Reports.Classes.Alternate;
using Renrotec.Reports.Classes.Component;
using Renrotec.Reports.Classes.DSR;
using Renrotec.Reports.Classes.Item;
using Renrotec.Reports.Reports.Logic;
using CyvoFen.Reporting.BI.DTO.Labor;
using Renrotec.Reports.Classes.Credit;
using Renrotec.Reports.Classes.Labor;
using Renrotec.Reports.Classes.ServerCheckout;
using Renrotec.Reports.Classes.ServingOption;
using Renrotec.Reports.Classes.TableTurn;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;
using Renrotec.Reporting.Domain.DTO.Entities;
using static Renrotec.Reports.Classes.ItemReportTypes;
using Renrotec.Reports.Classes.Adjustment;
using Renrotec.Reports.Classes.Tip;
using Renrotec.Reports.Classes.Shared;
using AdjustmentType = CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType;
using AdjustmentReason = CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentReason;
using MenuItem = Renrotec.Reporting.Domain.DTO.Entities.MenuItem;
namespace Renrotec.Reports.Reports
{
    /// <summary>
    /// Static report entry points; callers choose a method, pass a date range or business date, a
    /// DALHelper for name lookups and, where offered, a ReportAction that picks Excel or CSV
    /// output.
    /// </summary>
    static class LocalReports
    {
        /// <summary>
        /// Sums applied adjustments per user, area and adjustment reason across the range, groups
        /// the totals by area name and opens them with the m_adjustments template or writes them as
        /// CSV. A check with no source location puts GUIDTotal into its key and UNKNOWN into its
        /// area, so all such adjustments for one user and reason share a single record.
        /// </summary>
        public static void AdjustmentsToExcel(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action=ReportAction.OpenToExcel)
        {
            // Keyed by the concatenated id built below; each value holds the running totals for
            // one user, area and reason.
            Dictionary<string, AdjustmentRecord> adjrecords = new Dictionary<string, AdjustmentRecord>();
            // Created fresh on each call, it replaces the area id in keys for checks with no
            // source location, so those keys cannot match a real area id.
            Guid GUIDTotal = Guid.NewGuid();
            // Sessions come from the business-date range; the business date written to records is
            // worked out again for each session from its ModifiedDate.
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    // The business date comes from the session's last modification time, not from
                    // the check, so all checks in one session share it.
                    DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                    // Checks with a null OrderItems list add nothing here.
                    if (check.OrderItems!=null)
                    {
                        foreach (OrderItem order in check.OrderItems)
                        {
                            // Items without adjustments are skipped; only adjustments produce
                            // records in this report.
                            if (order.OrderItemAdjustments!=null)
                            {
                                foreach (OrderAdjustment adj in order.OrderItemAdjustments)
                                {
                                    string id;
                                    if (check.SourceLocationId == Guid.Empty)
                                    {
                                        // The key joins user id, area id or GUIDTotal, and reason
                                        // description with no separators, so two reasons that
                                        // share a description for the same user and area fold into
                                        // one record.
                                        id = adj.UserId.ToString() + GUIDTotal.ToString() + dal.GetAdjustmentReasonDescriptionByAdjustmentReasonId(adj.AdjustmentReasonId);
                                    }
                                    else
                                        id = adj.UserId.ToString() + dal.GetAreaIdByLocationId((Guid)check.SourceLocationId).ToString() + dal.GetAdjustmentReasonDescriptionByAdjustmentReasonId(adj.AdjustmentReasonId);

                                    // Only the first adjustment for a key creates the record, so
                                    // its BusinessDate, type and names come from that first
                                    // occurrence; adjustments from sessions on other dates only
                                    // add to the amounts.
                                    if (!adjrecords.ContainsKey(id))
                                    {
                                        // The area name is looked up from the check's location,
                                        // while the key above uses the area id, so two areas that
                                        // share a name keep separate records but later fall into
                                        // one group.
                                        AdjustmentRecord rec = new AdjustmentRecord(busdate)
                                        {
                                            BusinessDate = busdate,
                                            AdjustmentType = dal.GetAdjustmentTypeNameByAdjustmentReasonId(adj.AdjustmentReasonId),
                                            AdjustmentReason = dal.GetAdjustmentReasonDescriptionByAdjustmentReasonId(adj.AdjustmentReasonId),
                                            UserName = dal.GetUserNameById(adj.UserId),
                                            Area = check.SourceLocationId == Guid.Empty ? "UNKNOWN" : dal.GetAreaNameByLocationId(check.SourceLocationId),
                                        };
                                        adjrecords.Add(id, rec);
                                    }
                                    // ExtendedAppliedAdjustmentAmount is added as stored, with no
                                    // rounding at this step.
                                    adjrecords[id].AdjustmentsApplied += adj.ExtendedAppliedAdjustmentAmount;
                                    // For refund lines the extended price, Price times Quantity
                                    // rounded to two places, goes into RefundApplied; for example
                                    // quantity 3 at 4.25 adds 12.75.
                                    if (order.TransactionType == OrderTransactionType.Refund)
                                        adjrecords[id].RefundApplied += Math.Round(order.Price * order.Quantity, 2);
                                }
                            }
                        }
                    }
                }
            }
            //here I want to use the adjustment records dictionary by Area to generate the object that holds the SalesRecords to export to Excel
            AdjustmentData csd = new AdjustmentData();
            // Groups the finished records by area name, so records from different area ids that
            // share a name end up in one group.
            var query2 = from data in adjrecords.Values
                         group data by data.Area
                             into datagroup
                             select new
                             {
                                 // The group key is the area name string, which the ordering below
                                 // sorts on.
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            // Groups are written in ascending area-name order; inside a group the records keep the
            // dictionary's enumeration order.
            foreach (var areaGroup in query2.OrderBy(o => o.key))
            {
                foreach (AdjustmentRecord data in areaGroup.elements)
                {
                    // The records are added to AdjustmentData, and the whole container is what
                    // Excel or ExportToCSV receives.
                    csd.AdjustmentRecords.Add(data);
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<AdjustmentData>(csd, "m_adjustments.xml");
            else
                csd.ExportToCSV("m_adjustments", startdate, enddate);
        }
        /// <summary>
        /// Writes one detail row per adjustment on each order item of the sales, refund and
        /// paid-out checks, carrying check number, item, quantity, rounded line price, adjustment
        /// type and reason, amount and the adjusting user's name and key code. Rows stay in
        /// session, check, item and adjustment order and are not sorted.
        /// </summary>
        public static void AdjustmentDetailToExcel(DateTime stardate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            // A flat list; unlike the summary report nothing is merged, so one item with two
            // adjustments gives two rows.
            List<AdjustmentDetailRecord> csd = new List<AdjustmentDetailRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(stardate, enddate))
            {
                // The business date is computed per session, but the rows below are constructed
                // from the range start date instead.
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    foreach (OrderItem item in check.OrderItems)
                    {
                        // Items without adjustments produce no row at all in this report.
                        if (item.OrderItemAdjustments!=null)
                        {
                            foreach (OrderAdjustment adjust in item.OrderItemAdjustments)
                            {
                                // Each row is constructed with the range start date passed in.
                                AdjustmentDetailRecord rec = new AdjustmentDetailRecord(stardate);
                                // A check with no number is written as check 0.
                                if (check.CheckNumber.HasValue)
                                    rec.CheckNumber = check.CheckNumber.Value;
                                else
                                    rec.CheckNumber = 0;
                                rec.ItemName = dal.GetMenuItemName(item.MenuItemId);
                                // Refund lines put their quantity in RefundQuantity and other
                                // lines in ItemQuantity, so only one of the two is filled per row.
                                if (item.TransactionType == OrderTransactionType.Refund)
                                    rec.RefundQuantity = item.Quantity;
                                else
                                    rec.ItemQuantity = item.Quantity;
                                // ItemPrice is the whole line, Price times Quantity rounded to two
                                // places, and it repeats on every adjustment row of that item.
                                rec.ItemPrice = Math.Round(item.Price * item.Quantity,2);
                                rec.AdjustmentType = dal.GetAdjustmentTypeNameByAdjustmentReasonId(adjust.AdjustmentReasonId);
                                // Type and reason text are both looked up from the same adjustment
                                // reason id.
                                rec.AdjustmentReason = dal.GetAdjustmentReasonDescriptionByAdjustmentReasonId(adjust.AdjustmentReasonId);
                                rec.AdjustmentAmount = adjust.ExtendedAppliedAdjustmentAmount;
                                // RefundAmount is filled only for refund lines and then equals
                                // ItemPrice.
                                if (item.TransactionType == OrderTransactionType.Refund)
                                    rec.RefundAmount = Math.Round(item.Price * item.Quantity,2);
                                rec.UserName = dal.GetUserNameById(adjust.UserId);
                                // The key code is looked up separately from the name, both from
                                // the adjustment's user id.
                                rec.UserKeyCode = dal.GetUserKeyCodeById(adjust.UserId);
                                csd.Add(rec);
                            }
                        }
                    }
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<List<AdjustmentDetailRecord>>(csd, "adjustmentdetail.xml");
            else
            {
                // An empty record is created only to reach the generic ExportToCSV, which receives
                // the whole list.
                AdjustmentDetailRecord rec = new AdjustmentDetailRecord();
                rec.ExportToCSV<List<AdjustmentDetailRecord>>(csd, "adjustmentdetail", stardate, enddate);
            }
        }
        /// <summary>
        /// Totals approved cash purchase and refund payments per area and paying user, merges the
        /// bar and dining room areas into a single Bar/Dining Room area, and outputs the totals
        /// grouped and sorted by area name.
        /// </summary>
        public static void CashSummaryReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            // Keyed by the AREA:/USER: string built for each payment.
            Dictionary<string, CashHandlingRecord> cashsum = new Dictionary<string, CashHandlingRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    // Checks whose AppliedPayments is null are skipped before the payment filter
                    // is asked for their cash payments.
                    if (check.AppliedPayments != null)
                    {
                        // The filter decides which payments count as approved cash purchases or
                        // refunds; this loop only totals what it returns.
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedCashPurchaseAndRefundPayments(check))
                        {
                            string Area;
                            // A check with no source location takes the UNKNOWN area without a
                            // lookup.
                            if (check.SourceLocationId == Guid.Empty)
                                Area = "UNKNOWN";
                            else
                            {
                                Area = dal.GetAreaNameByLocationId(check.SourceLocationId);
                                // The name is lowercased before comparing, so Bar, BAR and Dining
                                // Room all take the combined label; any other area name stays as
                                // returned.
                                if (Area.ToLower() == "bar" | Area.ToLower()== "dining room")
                                    Area = "Bar/Dining Room";
                            }
                            // The user part of the key is the raw user id, so two users with the
                            // same display name keep separate records.
                            string user = pay.UserId == Guid.Empty ? "UNKNOWN" : pay.UserId.ToString();
                            // Example key: AREA:Bar/Dining RoomUSER: followed by the user id, with
                            // no separator between the two parts.
                            string key = "AREA:" + Area + "USER:" + user;
                            // The first payment for a key seeds CashPaymentsApplied and fixes the
                            // record's business date and user name; later payments only add their
                            // amount.
                            if (!cashsum.ContainsKey(key))
                            {
                                CashHandlingRecord rec = new CashHandlingRecord(busdate)
                                {
                                    Area = check.SourceLocationId == Guid.Empty ? "UNKNOWN" : Area,
                                    UserName = pay.UserId == Guid.Empty ? "UNKNOWN" : dal.GetUserNameById(pay.UserId),
                                    CashPaymentsApplied = pay.Amount
                                };
                                cashsum.Add(key, rec);
                            }
                            else
                            {
                                // Amounts are added unrounded, exactly as the payments carry them.
                                cashsum[key].CashPaymentsApplied += pay.Amount;
                            }
                        }
                    }

                }
            }

            //here I want to use the cash records dictionary by Area to generate the SalesRecords to export to Excel
            CashData csd = new CashData();
            // Groups by the area label stored on the record, which already includes the Bar/Dining
            // Room merge.
            var query2 = from data in cashsum.Values
                         group data by data.Area
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            // Areas come out in ascending name order; inside an area the records keep dictionary
            // order.
            foreach (var areaGroup in query2.OrderBy(o => o.key))
            {
                foreach (CashHandlingRecord data in areaGroup.elements)
                {
                    csd.CashHandlingData.Add(data);
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<CashData>(csd, "cash.xml");
            else
                csd.ExportToCSV("cash", startdate, enddate);
        }
        /// <summary>
        /// Lists each approved cash purchase and refund payment as its own row with area, location,
        /// user, check number, transaction type, amount, tip and time, then sorts the rows by
        /// payment time.
        /// </summary>
        public static void CashPaymentsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<CashPaymentRecord> cashpayments = new List<CashPaymentRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        // Payments come from the cash filter, so tips and amounts here are cash
                        // only.
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedCashPurchaseAndRefundPayments(check))
                        {
                            // Rows are constructed with the range start date, not the session
                            // business date.
                            CashPaymentRecord cpr = new CashPaymentRecord(startdate);
                            // A check with no source location gets UNKNOWN for both area and
                            // location instead of lookups.
                            if (check.SourceLocationId == Guid.Empty)
                            {
                                cpr.Area = "UNKNOWN";
                                cpr.Location = "UNKNOWN";
                            }
                            else
                            {
                                cpr.Area = dal.GetAreaNameByLocationId(check.SourceLocationId);
                                cpr.Location = dal.GetLocationNameById(check.SourceLocationId);
                            }
                            // Without a user id the key code is left unset and the name reads
                            // UNKNOWN.
                            if (pay.UserId == Guid.Empty)
                                cpr.UserName = "UNKNOWN";
                            else
                            {
                                cpr.UserName = dal.GetUserNameById(pay.UserId);
                                cpr.UserKeyCode = dal.GetUserKeyCodeById(pay.UserId);
                            }
                            // The check number stays at the record's default when the check has
                            // none.
                            if (check.CheckNumber.HasValue)
                                cpr.CheckNumber = (int)check.CheckNumber;
                            // The transaction type shown is the check's, not the payment's.
                            cpr.TransType = check.TransactionType.ToString();
                            cpr.PaymentAmount = pay.Amount;
                            cpr.TipAmount = pay.TipAmount;
                            // For cash the total charge is the payment amount alone; the tip is
                            // not added, unlike the deposit, gift card and credit reports further
                            // down.
                            cpr.TotalChargeAmount = cpr.PaymentAmount;
                            // TimeApplied is set only when the payment has a timestamp, and only
                            // the clock time of the offset is kept, without its UTC offset.
                            if (pay.TransactionTimestamp.HasValue)
                                cpr.TimeApplied = ((DateTimeOffset)pay.TransactionTimestamp).DateTime;
                            cashpayments.Add(cpr);
                        }
                    }
                }
            }
            //here I want to use the cash payments records to generate the SalesRecords to export to Excel
            CashPaymentData csd = new CashPaymentData();
            // Rows are copied into the output container in ascending TimeApplied order.
            foreach (CashPaymentRecord data in cashpayments.OrderBy(o => o.TimeApplied))
            {
                csd.CashPaymentDataRecords.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(csd, "cashpayments.xml");
            else
                csd.ExportToCSV("cashpayments", startdate, enddate);
        }
        /// <summary>
        /// Finds the first check with the given number among the sessions of one business date,
        /// flattens its header, items, components, adjustments and payments into labelled rows and
        /// opens them in Excel. Only the first matching check is reported; the same number in a
        /// later session or check is ignored.
        /// </summary>
        public static void CheckDetailReport(DateTime businessdate, int checkNumber, DALHelper dal)
        {
            // cdd holds the structured check; it is turned into flat rows in recs only after the
            // search ends.
            CheckDetailData cdd = new CheckDetailData(businessdate);
            List<CheckDetailDataRecord> recs = new List<CheckDetailDataRecord>();
            // found ends both loops and decides between the message box and the row building.
            bool found = false;
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDate(businessdate).ToList())
            {
                // Compares the nullable CheckNumber with the int, so checks without a number never
                // match.
                foreach (Check chk in userSession.Checks.Where(o => o.CheckNumber == checkNumber))
                {
                    cdd.CheckNumber = chk.CheckNumber.ToString();
                    cdd.TransactionType = chk.TransactionType.ToString();
                    // The seated time is the session's start time, since a check carries no
                    // seating time of its own here.
                    cdd.SeatedDateTime = userSession.StartTime.DateTime;
                    cdd.Area = dal.GetAreaNameByLocationId(chk.SourceLocationId);
                    cdd.Location = dal.GetLocationNameById(chk.SourceLocationId);
                    cdd.NumberInParty = userSession.NumberInParty;
                    cdd.OrderType = chk.OrderType.ToString();
                    cdd.SubTotal = chk.SubTotal;
                    // A check without items still reports its header and payments.
                    if (chk.OrderItems != null)
                    {
                        foreach (OrderItem item in chk.OrderItems)
                        {
                            CheckItemDetailData id = new CheckItemDetailData();
                            id.ItemName = dal.GetMenuItemName(item.MenuItemId);
                            if (item.TransactionType == OrderTransactionType.Refund)
                                id.RefundQuantity = item.Quantity;
                            else
                                id.ItemQuantity = item.Quantity;
                            id.ItemPrice = Math.Round(item.Price * item.Quantity,2);
                            id.ItemTax = item.Tax;
                            // TaxTotal is summed from the item taxes here, not read from the
                            // check.
                            cdd.TaxTotal += item.Tax;
                            // An item never sent for prep shows DateTimeOffset.MinValue's DateTime
                            // as its send time.
                            id.TimeSent = (item.SentForPrepOn ?? DateTimeOffset.MinValue).DateTime;
                            if (item.Components != null)
                            {
                                foreach (OrderItemComponent Component in item.Components)
                                {
                                    CheckComponentDetailData cid = new CheckComponentDetailData();
                                    cid.ComponentName = dal.GetComponentNameById(Component.ComponentId);
                                    // The component price is multiplied by the parent item's
                                    // quantity, for example 0.50 on an item of quantity 3 gives
                                    // 1.50.
                                    cid.ComponentPrice = Math.Round(Component.Price * item.Quantity,2);
                                    cid.ComponentPlacement = Component.PlacementLocation.ToString();
                                    id.Components.Add(cid);
                                }
                            }
                            if (item.OrderItemAdjustments!=null)
                            {
                                foreach (OrderAdjustment adjustment in item.OrderItemAdjustments)
                                {
                                    CheckAdjustmentDetailData cad = new CheckAdjustmentDetailData();
                                    cad.AdjustmentName = dal.GetAdjustmentReasonDescriptionByAdjustmentReasonId(adjustment.AdjustmentReasonId);
                                    cad.AdjustmentApplied = adjustment.ExtendedAppliedAdjustmentAmount;
                                    // An adjustment without a timestamp shows
                                    // DateTimeOffset.MinValue's DateTime as its time.
                                    cad.TimeAdjusted = (adjustment.AdjustedOn ?? DateTimeOffset.MinValue).DateTime;
                                    cad.AdjustmentUser = dal.GetUserNameById(adjustment.UserId);
                                    cad.AdjustmentUserKeyCode = dal.GetUserKeyCodeById(adjustment.UserId);
                                    id.Adjustments.Add(cad);
                                }
                            }
                            cdd.Items.Add(id);
                        }
                    }
                    // All applied payments are listed whatever their status or type, unlike the
                    // filtered payment reports.
                    if (chk.AppliedPayments != null)
                    {
                        foreach (Payment payment in chk.AppliedPayments)
                        {
                            CheckPaymentDetailData cpdd = new CheckPaymentDetailData();
                            cpdd.PaymentTransactionState = payment.TransactionStatus.ToString();
                            cpdd.PaymentAuthorizationStatus = payment.PaymentStatus.ToString();
                            cpdd.PaymentType = payment.PaymentType.ToString();
                            cpdd.PaymentTransactionType = payment.TransactionType.ToString();
                            cpdd.PaymentAmount = payment.Amount;
                            cpdd.PaymentTipAmount = payment.TipAmount;
                            if (payment.TransactionTimestamp.HasValue)
                                cpdd.TimePaymentApplied = ((DateTimeOffset)payment.TransactionTimestamp).DateTime;
                            // Payments without a user id show NA for both name and key code
                            // instead of a lookup.
                            if (payment.UserId.HasValue)
                            {
                                cpdd.PaymentUser = dal.GetUserNameById(payment.UserId);
                                cpdd.PaymentUserKeyCode = dal.GetUserKeyCodeById((Guid)payment.UserId);
                            }
                            else
                            {
                                cpdd.PaymentUser = "NA";
                                cpdd.PaymentUserKeyCode = "NA";
                            }
                            cdd.Payments.Add(cpdd);
                        }
                    }
                    // Marks success and leaves the check loop; the test after it then leaves the
                    // session loop.
                    found = true;
                    break;
                }
                if (found)
                {
                    break;
                }
            }

            //if the check is not found report it
            if (!found)
                MessageBox.Show("Check not found");
            else
            {
                //reformat the cdd into records
              CheckDetailDataRecord blankLine = new CheckDetailDataRecord();
                // The first row carries the business date, with dots in the user, status and type
                // columns and the date itself in SeatSendAdjustPayTime.
                blankLine.LineDescription = "Business Date";
                blankLine.StringValue = businessdate.ToShortDateString();
                blankLine.UserName = ".";
                blankLine.UserKeyCode = ".";
                blankLine.AuthorizationStatus = ".";
                blankLine.TransactionState = ".";
                blankLine.TransactionType = ".";
                blankLine.SeatSendAdjustPayTime = businessdate;
                recs.Add(blankLine);

                // Header rows follow in a fixed order: check number, transaction type, seated
                // time, area, location, party size, order type, subtotal and tax total; text goes
                // in StringValue and amounts in Decimal1.
                CheckDetailDataRecord checkLine = new CheckDetailDataRecord();
                checkLine.LineDescription = "Check Number";
                checkLine.StringValue = cdd.CheckNumber.ToString();
                recs.Add(checkLine);

                CheckDetailDataRecord transactiontypeLine = new CheckDetailDataRecord();
                transactiontypeLine.LineDescription = "Transaction Type";
                transactiontypeLine.StringValue = cdd.TransactionType.ToString();
                recs.Add(transactiontypeLine);

                CheckDetailDataRecord seatedtimeLine = new CheckDetailDataRecord();
                seatedtimeLine.LineDescription = "Seated Time";
                // The seated time appears both as short text and as a DateTime in
                // SeatSendAdjustPayTime.
                seatedtimeLine.StringValue = cdd.SeatedDateTime.ToShortTimeString() ;
                seatedtimeLine.SeatSendAdjustPayTime = cdd.SeatedDateTime;
                recs.Add(seatedtimeLine);

                CheckDetailDataRecord areaLine = new CheckDetailDataRecord();
                areaLine.LineDescription = "Area";
                areaLine.StringValue = cdd.Area;
                recs.Add(areaLine);

                CheckDetailDataRecord locationLine = new CheckDetailDataRecord();
                locationLine.LineDescription = "Location";
                locationLine.StringValue = cdd.Location;
                recs.Add(locationLine);

                CheckDetailDataRecord numberinpartyLine = new CheckDetailDataRecord();
                numberinpartyLine.LineDescription = "Number in Party";
                // Party size goes through Decimal1 so it sits in the same numeric column as the
                // money rows.
                numberinpartyLine.Decimal1 = (decimal)cdd.NumberInParty;
                recs.Add(numberinpartyLine);

                CheckDetailDataRecord ordertypeLine = new CheckDetailDataRecord();
                ordertypeLine.LineDescription = "Order Type";
                ordertypeLine.StringValue = cdd.OrderType;
                recs.Add(ordertypeLine);

                CheckDetailDataRecord subtotalLine = new CheckDetailDataRecord();
                subtotalLine.LineDescription = "Sub Total";
                subtotalLine.Decimal1 = cdd.SubTotal;
                recs.Add(subtotalLine);

                CheckDetailDataRecord taxtotalLine = new CheckDetailDataRecord();
                taxtotalLine.LineDescription = "Tax Total";
                taxtotalLine.Decimal1 = cdd.TaxTotal;
                recs.Add(taxtotalLine);


                // Each item row is followed by its component rows and then its adjustment rows; an
                // item puts its price in Decimal1 and tax in Decimal2, while a component puts its
                // price in Decimal2.
                foreach (CheckItemDetailData item in cdd.Items)
                {
                    CheckDetailDataRecord itemLine = new CheckDetailDataRecord();
                    itemLine.LineDescription = item.ItemName;
                    itemLine.Decimal1 = item.ItemPrice;
                    itemLine.Decimal2 = item.ItemTax;
                    itemLine.StringValue = item.TimeSent.ToShortTimeString();
                    itemLine.SeatSendAdjustPayTime = item.TimeSent;
                    recs.Add(itemLine);
                    foreach (CheckComponentDetailData cid in item.Components)
                    {
                        CheckDetailDataRecord cidLine = new CheckDetailDataRecord();
                        cidLine.LineDescription = cid.ComponentName;
                        cidLine.StringValue = cid.ComponentPlacement;
                        cidLine.Decimal2 = cid.ComponentPrice;
                        recs.Add(cidLine);
                    }
                    // Adjustment rows carry the amount in Decimal1 and the adjusting user, so they
                    // are told apart from items by their user columns.
                    foreach (CheckAdjustmentDetailData cad in item.Adjustments)
                    {
                        CheckDetailDataRecord cadLine = new CheckDetailDataRecord();
                        cadLine.LineDescription = cad.AdjustmentName;
                        cadLine.Decimal1 = cad.AdjustmentApplied;
                        cadLine.StringValue = cad.TimeAdjusted.ToShortTimeString();
                        cadLine.SeatSendAdjustPayTime = cad.TimeAdjusted;
                        cadLine.UserName = cad.AdjustmentUser;
                        cadLine.UserKeyCode = cad.AdjustmentUserKeyCode;
                        recs.Add(cadLine);
                    }
                    
                }
                // Payment rows come after all items, with amount in Decimal1, tip in Decimal2 and
                // the status, state and type columns filled.
                foreach (CheckPaymentDetailData payment in cdd.Payments)
                {
                    CheckDetailDataRecord paymentLine = new CheckDetailDataRecord();
                    paymentLine.LineDescription = payment.PaymentType;
                    paymentLine.AuthorizationStatus = payment.PaymentAuthorizationStatus;
                    paymentLine.Decimal1 = payment.PaymentAmount;
                    paymentLine.Decimal2 = payment.PaymentTipAmount;
                    paymentLine.StringValue = payment.TimePaymentApplied.ToShortTimeString();
                    paymentLine.SeatSendAdjustPayTime = payment.TimePaymentApplied;
                    paymentLine.UserName = payment.PaymentUser;
                    paymentLine.UserKeyCode = payment.PaymentUserKeyCode;
                    paymentLine.TransactionState = payment.PaymentTransactionState;
                    paymentLine.TransactionType = payment.PaymentTransactionType;
                    recs.Add(paymentLine);
                }
            }
            // Runs on both paths; when no check matched, recs is empty and Excel opens after the
            // message box is closed.
            Excel.OpenWithExcel(recs, "checkdetaildatarecords.xml");
        }
        /// <summary>
        /// Builds one check listing record per sales, refund or paid-out check, with its totals
        /// from CreateCheckListingRecord and one item record per order item including component
        /// rows.
        /// </summary>
        public static void CheckItemComponentReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            CheckListingData cld = new CheckListingData();

            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                //only the sales and refund checks are reported
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    // The record is built with the session business date, and the date part of its
                    // BusinessDate later serves as the fallback send time for items.
                    CheckListingRecord clr = new CheckListingRecord(busdate);
                    // Passed by ref as the base type; the helper fills check number, place, owners
                    // and money totals.
                    CreateCheckListingRecord(userSession, check, dal, ref clr);
                    clr.ItemsSpecified = true;
                    // A check without items gets one blank placeholder item with one empty
                    // component in place of real lines, so its Items list is never empty.
                    if (check.OrderItems != null && check.OrderItems.Count > 0)
                    {
                        foreach (OrderItem oi in check.OrderItems)
                        {
                            // true asks the item builder to add component rows and set
                            // ComponentsSpecified.
                            ItemListingRecord ilr = ItemListingRecordFromOrderItem(oi, dal, clr.BusinessDate.Date, true);
                            clr.Items.Add(ilr);
                        }
                    }
                    else
                        clr.Items.Add(new ItemListingRecord()
                        {
                            ItemName = string.Empty,
                            ItemQuantity = default(decimal),
                            ItemPrice = default(decimal),
                            ItemTaxCollected = default(decimal),
                            ItemAppliedAdjustments = default(decimal),
                            SentForPrepOn = DateTime.MinValue,
                            DayPart = null,
                            PricingOverrideName = string.Empty,
                            Components = new List<ComponentListingRecord>(){
                            new ComponentListingRecord(){ComponentName = string.Empty, ComponentPrice = default(decimal),Half = string.Empty}
                            }
                        });
                    // Checks are kept in traversal order; nothing is sorted.
                    cld.Checks.Add(clr);
                }
            }
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<CheckListingData>(cld, "checkcomponentitemlisting.xml");
            else
            {
                // The report type is set only on the CSV path, just before ExportToCSV.
                cld.Report = CheckListingData.ReportType.CheckListingWithComponents;
                cld.ExportToCSV("checkcomponentitemlisting", startdate, enddate);
            }
        }
        /// <summary>
        /// Same walk as the component report, but item records carry no components and the
        /// empty-check placeholder has none either; action has no default here.
        /// </summary>
        public static void CheckItemListingReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action)
        {
            CheckListingData cld = new CheckListingData();

            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                //only the sales and refund checks are reported
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    CheckListingRecord clr = new CheckListingRecord(busdate);
                    CreateCheckListingRecord(userSession, check, dal, ref clr);
                    clr.ItemsSpecified = true;
                    if (check.OrderItems != null && check.OrderItems.Count > 0)
                    {
                        foreach (OrderItem oi in check.OrderItems)
                        {
                            // false leaves components out of the item records.
                            ItemListingRecord ilr = ItemListingRecordFromOrderItem(oi, dal, clr.BusinessDate.Date, false);
                            clr.Items.Add(ilr);
                        }
                    }
                    else
                        clr.Items.Add(new ItemListingRecord()
                        {
                            ItemName = string.Empty,
                            ItemQuantity = default(decimal),
                            ItemPrice = default(decimal),
                            ItemTaxCollected = default(decimal),
                            ItemAppliedAdjustments = default(decimal),
                            SentForPrepOn = DateTime.MinValue,
                            DayPart = null,
                            PricingOverrideName = string.Empty
                        });
                    cld.Checks.Add(clr);
                }
            }
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<CheckListingData>(cld, "checkitemlisting.xml");
            else
                cld.ExportToCSV("checkitemlisting", startdate, enddate);
        }
        /// <summary>
        /// Lists one record per check returned by GetUnfilteredSalesChecks, each tagged with the
        /// check's transaction type and without item detail.
        /// </summary>
        public static void CheckListingReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction reportAction)
        {
            CheckListingDataWithType cld = new CheckListingDataWithType();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                // This report uses the unfiltered sales checks rather than the sales, refund and
                // paid-out filter the other listings use.
                foreach (Check check in UserSessionFilters.GetUnfilteredSalesChecks(userSession))
                {
                    // Created as CheckListingRecordWithType but held in a base-typed variable
                    // because a ref argument must match the parameter type exactly; the casts
                    // below recover the subtype.
                    CheckListingRecord clr = new CheckListingRecordWithType(busdate);
                    CreateCheckListingRecord(userSession, check, dal, ref clr);
                    ((CheckListingRecordWithType)clr).TransType = check.TransactionType.ToString();
                    cld.Checks.Add(clr as CheckListingRecordWithType);
                }
            }
            if (reportAction == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<CheckListingDataWithType>(cld, "checklisting.xml");
            else
                cld.ExportToCSV("checklisting", startdate, enddate);
        }
        /// <summary>
        /// Counts and prices components sold on master-check order items across the range, skipping
        /// any item Logic.Sales reports as not in gross sales, then lists them by category display
        /// order and component display order.
        /// </summary>
        public static void ComponentSalesReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            // Passed to Logic.Sales.OrderItemIsNotInGrossSales, which decides per item whether it
            // is skipped.
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            // One record per component id, shared across all items and sessions in the range.
            Dictionary<Guid, ComponentSalesRecord> componentSales = new Dictionary<Guid, ComponentSalesRecord>();

            //examine the sales for each order item qualifying for component sales report
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                // Reads the session's MasterCheck order items rather than the individual checks.
                foreach (OrderItem oi in userSession.MasterCheck.OrderItems)
                {
                    if (!Logic.Sales.OrderItemIsNotInGrossSales(adjustmentsNotInGross, oi))
                    {
                        foreach (OrderItemComponent component in oi.Components)
                        {
                            // The share of a whole component this placement stands for, such as 1,
                            // 0.5 or 0.25.
                            decimal count = GetComponentCount(component);
                            if (!componentSales.ContainsKey(component.ComponentId))
                            {
                                // New records are stamped with the range start date.
                                ComponentSalesRecord rec = new ComponentSalesRecord(startdate);
                                LoadComponentSalesData(dal, component, rec);
                                componentSales.Add(component.ComponentId, rec);
                            }
                            // Runs on every sighting, including the one that created the record,
                            // which starts from its default totals.
                            UpdateComponentSalesRecordPriceAndCounts(oi, count, componentSales[component.ComponentId], component);
                        }
                    }
                }
            }
            //here I want to use the iser sales records to generate the SalesRecords to export to Excel
            ComponentSalesData csd = new ComponentSalesData();
            // Groups by the category display-order number rather than the category name.
            var query2 = from data in componentSales.Values
                         group data by data.MenuItemCategoryDisplayOrder
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            // Categories ascend by display order, and components inside a category by their own
            // display order.
            foreach (var categoryGroup in query2.OrderBy(o => o.key))
            {
                foreach (ComponentSalesRecord data in categoryGroup.elements.OrderBy(ee => ee.ItemDisplayOrder))
                {
                    csd.ComponentSales.Add(data);
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<ComponentSalesData>(csd, "components.xml");
            else
                csd.ExportToCSV("components", startdate, enddate);

        }
        /// <summary>
        /// Like the component report but keyed by component and serving option together, so a
        /// component appears once for each serving option chosen with it; components chosen without
        /// any serving option are left out.
        /// </summary>
        public static void ComponentSalesWithServingOptionsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            Dictionary<string, ComponentSalesRecordWithServingOption> componentSales = new Dictionary<string, ComponentSalesRecordWithServingOption>();

            //examine the sales for each order item qualifying for component sales report
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (OrderItem oi in userSession.MasterCheck.OrderItems)
                {
                    if (!Logic.Sales.OrderItemIsNotInGrossSales(adjustmentsNotInGross, oi))
                    {
                        //Check to see if the component has any servings selected
                        foreach (OrderItemComponent component in oi.Components)
                        {
                            // Components with no serving options are skipped before any key is
                            // built.
                            if (component.MenuItemComponentServingOptions.Any())
                            {
                                foreach (OrderItemServingOption oiso in component.MenuItemComponentServingOptions)
                                {
                                    // The key joins the two GUID strings with no separator.
                                    string ID = component.ComponentId.ToString() + oiso.ServingOptionId.ToString();
                                    decimal count = GetComponentCount(component);
                                    if (!componentSales.ContainsKey(ID))
                                    {
                                        // Unlike the plain component report, records here take the
                                        // session business date.
                                        ComponentSalesRecordWithServingOption rec = new ComponentSalesRecordWithServingOption(busdate);
                                        LoadComponentSalesData(dal, component, rec);
                                        componentSales.Add(ID, rec);
                                    }
                                    // The component's price and count are added on each serving
                                    // option pass, under that option's key.
                                    UpdateComponentSalesRecordPriceAndCounts(oi, count, componentSales[ID], component);
                                    // The option name is written again on each hit; for one key it
                                    // is always the same option id.
                                    LoadComponentServingOptionData(dal, oiso, componentSales[ID]);
                                    UpdateComponentServingOptionPricesAndCounts(oi, count, oiso, componentSales[ID]);
                                }
                            }
                        }
                    }
                }
            }
            //here I want to use the iser sales records to generate the SalesRecords to export to Excel
            ComponentSalesDataWithServingOption csd = new ComponentSalesDataWithServingOption();
            var query2 = from data in componentSales.Values
                         group data by data.MenuItemCategoryDisplayOrder
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            foreach (var categoryGroup in query2.OrderBy(o => o.key))
            {
                foreach (ComponentSalesRecordWithServingOption data in categoryGroup.elements.OrderBy(ee => ee.ItemDisplayOrder))
                {
                    csd.ComponentSales.Add(data);
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<ComponentSalesDataWithServingOption>(csd, "componentswithso.xml");
            else
                csd.ExportToCSV("componentswithso", startdate, enddate);
        }

        /// <summary>
        /// Copies the serving option's display name onto the record; it is called on every update,
        /// not only when the record is created.
        /// </summary>
        private static void LoadComponentServingOptionData(DALHelper dal, OrderItemServingOption oiso, ComponentSalesRecordWithServingOption component)
        {
            component.OptionName = dal.GetServingOptionName(oiso.ServingOptionId);
        }

        /// <summary>
        /// Adds the option price times item quantity times placement share, rounded to two places,
        /// and counts refunds apart. Example: option price 1.20, item quantity 2 and a left-half
        /// placement (0.5) add 1.20 to OptionPrice and 1 to OptionCount.
        /// </summary>
        private static void UpdateComponentServingOptionPricesAndCounts(OrderItem oi, decimal count, OrderItemServingOption oiso, ComponentSalesRecordWithServingOption component)
        {
            // Quantity and share are multiplied first, then by the price, and only the product is
            // rounded.
            component.OptionPrice += Math.Round(oiso.Price * (oi.Quantity * count), 2);
            if (oi.TransactionType == OrderTransactionType.Refund)
                component.OptionRefundCount += Math.Round(oi.Quantity * count, 2);
            else
                component.OptionCount += Math.Round(oi.Quantity * count, 2);
        }

        /// <summary>
        /// Adds component price times item quantity, not scaled by placement, to Price, and adds
        /// the placement-scaled quantity to Count or RefundCount. Example: a quarter component
        /// priced 0.80 on an item of quantity 4 adds 3.20 to Price and 1 to Count.
        /// </summary>
        private static void UpdateComponentSalesRecordPriceAndCounts(OrderItem oi, decimal count, IComponentSalesRecord componentSalesRecord, OrderItemComponent oic)
        {
            componentSalesRecord.Price += Math.Round(oic.Price * oi.Quantity, 2);
            if (oi.TransactionType == OrderTransactionType.Refund)
                componentSalesRecord.RefundCount += Math.Round(count * oi.Quantity, 2);
            else
                componentSalesRecord.Count += Math.Round(count * oi.Quantity, 2);
        }

        /// <summary>
        /// Fills name, component category text, component display order and category display order
        /// from the component id; the two display orders drive the report's sort.
        /// </summary>
        private static void LoadComponentSalesData(DALHelper dal, OrderItemComponent oic, IComponentSalesRecord csr)
        {
            csr.Name = dal.GetComponentNameById(oic.ComponentId);
            csr.ComponentCategory = dal.GetComponentComponentCategoryDescriptionById(oic.ComponentId);
            csr.ItemDisplayOrder = dal.GetComponentDisplayOrder(oic.ComponentId);
            csr.MenuItemCategoryDisplayOrder = dal.GetComponentComponentCategoryDisplayOrderById(oic.ComponentId);
        }

        /// <summary>
        /// Returns the share of one whole component a placement record stands for; placements not
        /// listed count as a whole.
        /// </summary>
        private static decimal GetComponentCount(OrderItemComponent oic)
        {
            decimal theReturnValue;
            if (oic.PlacementLocation == PlacementLocationTag.Whole)
                theReturnValue = 1;
            else if (oic.PlacementLocation == PlacementLocationTag.LeftHalf || oic.PlacementLocation == PlacementLocationTag.RightHalf)
                theReturnValue = (decimal).5; //should really be 1 component for the whole but there are two records so each rec will be .5
            else if (oic.PlacementLocation == PlacementLocationTag.TopLeftQuarter
                || oic.PlacementLocation == PlacementLocationTag.TopRightQuarter
                || oic.PlacementLocation == PlacementLocationTag.BottomLeftQuarter
                || oic.PlacementLocation == PlacementLocationTag.BottomRightQuarter)
                theReturnValue = (decimal).25; //should really be 1 component for the whole but there are 4 records so each rec will be .25
            else
                theReturnValue = 1;
            return theReturnValue;
        }

        /// <summary>
        /// Lists each approved alternate-media purchase or refund payment as its own row with area,
        /// location, user, payment option name, check number, amount, tip and time, sorted by
        /// payment time.
        /// </summary>
        public static void AlternatePaymentsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<AlternatePaymentRecord> apr = new List<AlternatePaymentRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        // Payments come from the alternate-payment filter; other media never reach
                        // these rows.
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedAlternatePaymentPurchaseAndRefundPayments(check))
                        {
                            // Rows are constructed with the range start date.
                            AlternatePaymentRecord cpr = new AlternatePaymentRecord(startdate);
                            // A check with no source location gets UNKNOWN for area and location.
                            if (check.SourceLocationId == Guid.Empty)
                            {
                                cpr.Area = "UNKNOWN";
                                cpr.Location = "UNKNOWN";
                            }
                            else
                            {
                                cpr.Area = dal.GetAreaNameByLocationId(check.SourceLocationId);
                                cpr.Location = dal.GetLocationNameById(check.SourceLocationId);
                            }
                            if (pay.UserId == Guid.Empty)
                                cpr.UserName = "UNKNOWN";
                            else
                            {
                                cpr.UserName = dal.GetUserNameById(pay.UserId);
                                cpr.UserKeyCode = dal.GetUserKeyCodeById(pay.UserId);
                            }
                            // Payments without a payment option id are named UNKNOWN rather than
                            // looked up.
                            if (pay.PaymentOptionId == Guid.Empty)
                                cpr.PaymentName = "UNKNOWN";
                            else
                            {
                                cpr.PaymentName = dal.GetPaymentOptionName(pay.PaymentOptionId);
                            }
                            if (check.CheckNumber.HasValue)
                                cpr.CheckNumber = (int)check.CheckNumber;
                            cpr.TransType = check.TransactionType.ToString();
                            cpr.PaymentAmount = pay.Amount;
                            cpr.TipAmount = pay.TipAmount;
                            // As in the cash report, the total charge is the amount alone, without
                            // the tip.
                            cpr.TotalChargeAmount = cpr.PaymentAmount;
                            if (pay.TransactionTimestamp.HasValue)
                                cpr.TimeApplied = ((DateTimeOffset)pay.TransactionTimestamp).DateTime;
                            apr.Add(cpr);
                        }
                    }
                }
            }
            //here I want to use the alternate payments records to generate the SalesRecords to export to Excel
            AlternatePaymentData apd = new AlternatePaymentData();
            // Rows go out in ascending TimeApplied order.
            foreach (AlternatePaymentRecord data in apr.OrderBy(o => o.TimeApplied))
            {
                apd.AlternatePaymentDataRecords.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(apd, "alternatepayments.xml");
            else
                apd.ExportToCSV("alternatepayments", startdate, enddate);
        }
        /// <summary>
        /// Builds the daily sales report for the range, exports it and returns timing statistics.
        /// Sessions, paid-outs and cash-outs are fetched first; when there is no session nothing is
        /// written and the statistics carry only the fetch time.
        /// </summary>
        public static ReportStatistics DSRReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction reportAction, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.AllChecks)
        {
            ReportStatistics rs = new ReportStatistics();
            rs.ReportName = "DSR";
            DateTime stime;
            // stime marks the start; both spans below are measured from it, so CalculationTimeSpan
            // includes the session fetch.
            stime = DateTime.Now;
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            List<UserSession> sessions = UserSessions.GetUserSessionsByBusinessDates(startdate, enddate);
            // Covers only the session fetch; the paid-out and cash-out fetches fall into the
            // calculation span.
            rs.WebServiceTimeSpan = DateTime.Now.Subtract(stime);
            List<PaidOut> paidouts = Paidout.GetPaidoutsByBusinessDates(startdate, enddate);
            List<Cashout> cashouts = Cashouts.GetCashoutsByBusinessDates(startdate, enddate);
            // With no sessions the paid-outs and cash-outs fetched above are not reported.
            if (sessions.Count > 0)
            {
                // GenerateDSRElements returns a dictionary holding only the Guid.Empty entry, so
                // First picks the whole-range totals; startdate becomes their business date.
                DsrElements dsrelementsdata = GenerateDSRElements(sessions, paidouts, cashouts, startdate, adjustmentsNotInGross, false,checkFilter).Values.First();
                DsrListingData dsrData = GenerateDsrElementsData(dsrelementsdata, startdate);
                // Taken before the output step, so the time spent writing Excel or CSV is not in
                // the statistics.
                rs.CalculationTimeSpan = DateTime.Now.Subtract(stime);
                if (reportAction == ReportAction.OpenToExcel)
                    Excel.OpenWithExcel<DsrListingData>(dsrData, "dsr.xml");
                else
                    dsrData.ExportToCSV("dsr", startdate, enddate);               

            }
            return rs;
        }
        //Generate Dynamic DSR
        private static Dictionary<Guid,DsrElements> GenerateDSRElements(List<UserSession> sessions, List<PaidOut> paidOuts, List<Cashout> cashouts, DateTime businessdate, List<AdjustmentReason> adjustmentsNotInGross, bool separateDayParts, CheckOpenOrClosedFilter checkFilter=CheckOpenOrClosedFilter.AllChecks)
        {
            // These cache results tell AreaSales which reasons are voids or tax exemptions, each
            // reason's type, how items, categories and locations group, the check filter, which
            // sales categories are left out of tip share, and whether charged tips affect cash
            // owed.
            AreaSales dsrdata = new AreaSales(DALCache.VoidAdjustmentReasons(), DALCache.TaxExemptAdjustmentReasons(), DALCache.MenuItemIdsByMenuItemCategoryId, DALCache.MenuItemIdsBySalesCategoryId, DALCache.LocationIdsByAreaId, DALCache.AdjustmentReasonIdsByAdjustmentType(), checkFilter,DALCache.SalesCategoryIdsExcludedForTipShare(),DALCache.IncludeChargedTipsInCashOwed());
            //Need to know if charged tips are part of the Cash Owed calculation
            bool ChargedTipsHaveImpact = DALCache.IncludeChargedTipsInCashOwed();
            Dictionary<Guid, DsrElements> DsrDataByDayPart = new Dictionary<Guid, DsrElements>();
            foreach (UserSession session in sessions)
            {
                // Sessions are processed before paid-outs and cash-outs, all into the same
                // AreaSales totals.
                dsrdata.ProcessUserSession(session);
            }
            foreach (PaidOut paidout in paidOuts)
            {
                dsrdata.ProcessPaidout(paidout);
            }
            foreach (Cashout cashout in cashouts)
            {
                dsrdata.ProcessCashout(cashout);
            }
            DsrElements de;
            // DayPartId Guid.Empty marks the whole range; GenerateDsrElementsData looks that id up
            // and falls back to UNKNOWN when no day part matches.
            de = new DsrElements()
            {
                BusinessDate = businessdate,
                DayPartId = Guid.Empty,
                ItemCategorySales = GenerateItemCategorySalesDictionary(dsrdata.Sales),
                SalesCategorySales = GenerateSalesCategorySalesDictionary(dsrdata.Sales),
                SalesCategoryTaxableAndNotTaxableSalesAndTaxExempt = GenerateSalesCategoryTaxableAndNonTaxableAndTaxExemptSalesDictionary(dsrdata.Sales),
                GrossSales = dsrdata.Sales.GrossSales,
                GrossSalesForTipShareCalc = dsrdata.Sales.GrossSalesForTipShareCalc,
                SalesAdjustments = dsrdata.Sales.SalesAdjustments,
                NetSales = dsrdata.Sales.NetSales,
                NetSalesForTipShareCalc = dsrdata.Sales.NetSalesForTipShareCalc,
                SalesTax = dsrdata.Sales.SalesTax,
                TaxExempt = dsrdata.Sales.TaxExempt,
                TaxOwed = dsrdata.Sales.TaxOwed,
                GrossNonRevenueSales = dsrdata.Sales.GrossNonRevenueSales,
                NonRevenueSalesAdjustments = dsrdata.Sales.SalesAdjustmentsNonRevenue,
                NetNonRevenueSales = dsrdata.Sales.NetSalesNonRevenue,
                NonRevenueSalesTax = dsrdata.Sales.NonRevenueSalesTax,
                NonRevenueTaxExempt = dsrdata.Sales.NonRevenueTaxExempt,
                NonRevenueTaxOwed = dsrdata.Sales.NonRevenueTaxOwed,
                AdjustmentsByType = GenerateAdjustmentsByType(dsrdata.Sales.SalesAdjustmentsByReasonId),
                NonRevenueAdjustmentsByType = GenerateAdjustmentsByType(dsrdata.Sales.SalesAdjustmentsNonRevenueByReasonId),
                Gratuities = dsrdata.Sales.Gratuities,
                GratuityTaxOwed = dsrdata.Sales.GratuityTaxOwed,
                NRSales = dsrdata.Sales.NonRevenueSales,
                GiftCardsIssued = dsrdata.Sales.GiftCardsIssued,
                GiftCardCashout = dsrdata.Sales.GiftCardsCashout,
                Deposits = dsrdata.Sales.Deposits,
                MediaExpected = dsrdata.Sales.RevenueExpected,
                CheckVariance = dsrdata.Sales.CheckVariance,
                MediaCollected = dsrdata.Sales.RevenueTotal,
                CashExpectedDeposit = dsrdata.Sales.CashExpectedDeposit,
                OverShort = dsrdata.Sales.OverShort,
                CashCollected = dsrdata.Sales.CashSalesCollected,
                CashRefunded = dsrdata.Sales.CashSalesRefunded,
                CreditExpectedDeposit = dsrdata.Sales.CreditExpectedDeposit,
                CreditSalesCollected = dsrdata.Sales.CreditSalesCollected,
                CreditSalesRefunded = dsrdata.Sales.CreditSalesRefunded,
                CreditTotalTips = dsrdata.Sales.CreditTipsCollected,
                CreditTotalTipsRefunded = dsrdata.Sales.CreditTipsRefunded,
                AlternateExpectedDeposit = dsrdata.Sales.AlternateExpectedDeposit,
                AlternateSalesCollected = dsrdata.Sales.AlternateSalesCollected,
                AlternateSalesRefunded = dsrdata.Sales.AlternateSalesRefunded,
                AlternateTotalTips = dsrdata.Sales.AlternateTipsCollected,
                AlternateTotalTipsRefunded = dsrdata.Sales.AlternateTipsRefunded,
                DepositExpectedDeposit = dsrdata.Sales.DepositExpectedDeposit,
                DepositSalesCollected = dsrdata.Sales.DepositSalesCollected,
                DepositSalesRefunded = dsrdata.Sales.DepositSalesRefunded,
                GiftCardExpectedDeposit = dsrdata.Sales.GiftCardExpectedDeposit,
                GiftCardSalesCollected = dsrdata.Sales.GiftCardSalesCollected,
                GiftCardSalesRefunded = dsrdata.Sales.GiftCardSalesRefunded,
                GiftCardTotalTips = dsrdata.Sales.GiftCardTipsCollected,
                GiftCardTotalTipsRefunded = dsrdata.Sales.GiftCardTipsRefunded,
                Refunds = dsrdata.Sales.Refunds,
                CheckToMasterCheckVariance = dsrdata.Sales.CheckToMasterCheckVariance,
                GuestCount = dsrdata.Sales.GuestCount,
                GuestAverageNetSale = dsrdata.Sales.GuestAverageNetSale,
                ChargedTips = dsrdata.Sales.TipsCharged,
                CreditBarTips = GetBarCreditTips(dsrdata),
                CreditDiningTips = GetDiningCreditTips(dsrdata),
                GiftCardBarTips = GetBarGiftCardTips(dsrdata),
                GiftCardDiningTips = GetDiningGiftCardTips(dsrdata),
                CashBeforePaidouts = dsrdata.Sales.CashBeforePaidouts,
                Paidouts = dsrdata.Sales.Paidouts,
                CashDeposits = dsrdata.Sales.CashDeposits,
                CashDrops = dsrdata.Sales.CashDrops,
                StartingBanks = dsrdata.Sales.StartingBanks,
                TipsPaidout = dsrdata.Sales.TipsPaidout,
                CashOwedToHouse = dsrdata.Sales.CashOwedToHouse,
                TipShareDistribution = dsrdata.Sales.TipShareContribution,
                CashOwedLessTipshare = dsrdata.Sales.CashOwedLessTipshare
            };
            // The single entry is keyed by Guid.Empty, which callers read back through
            // Values.First.
            DsrDataByDayPart.Add(Guid.Empty, de);
            return DsrDataByDayPart;
        }

        /// <summary>
        /// Sums gift card tips collected over areas whose name is not bar, so every non-bar area
        /// counts as dining.
        /// </summary>
        private static decimal GetDiningGiftCardTips(AreaSales dsrdata)
        {
            decimal theReturnValue;
            theReturnValue = default(decimal);

            foreach (var item in dsrdata.SalesByAreaId)
            {
                if (!IsBar(item.Key))
                    theReturnValue += item.Value.GiftCardTipsCollected;
            }
            return theReturnValue;
        }

        /// <summary>
        /// Sums gift card tips collected over areas named bar, in any letter case.
        /// </summary>
        private static decimal GetBarGiftCardTips(AreaSales dsrdata)
        {
            decimal theReturnValue;
            theReturnValue = default(decimal);

            foreach (var item in dsrdata.SalesByAreaId)
            {
                if (IsBar(item.Key))
                    theReturnValue += item.Value.GiftCardTipsCollected;
            }
            return theReturnValue;
        }

        /// <summary>
        /// Sums credit tips collected over all areas that IsBar rejects.
        /// </summary>
        private static decimal GetDiningCreditTips(AreaSales dsrdata)
        {
            decimal theReturnValue;
            theReturnValue = default(decimal);

            foreach (var item in dsrdata.SalesByAreaId)
            {
                if (!IsBar(item.Key))
                    theReturnValue += item.Value.CreditTipsCollected;
            }
            return theReturnValue;
        }

        /// <summary>
        /// Sums credit tips collected over areas that IsBar accepts.
        /// </summary>
        private static decimal GetBarCreditTips(AreaSales dsrdata)
        {
            decimal theReturnValue;
            theReturnValue = default(decimal);

            foreach (var item in dsrdata.SalesByAreaId)
            {
                if (IsBar(item.Key))
                    theReturnValue += item.Value.CreditTipsCollected;
            }
            return theReturnValue;
        }

        /// <summary>
        /// True only when the cached area name, lowercased, is exactly bar; an area named Main Bar
        /// counts as dining.
        /// </summary>
        private static bool IsBar(Guid AreaId)
        {
            if (DALCache.GetAreaNameById(AreaId).ToLower() == "bar")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Regroups adjustments from reason id to adjustment type by appending each reason's list
        /// to its type's list; two reasons of the same type give one list holding both reasons'
        /// adjustments.
        /// </summary>
        private static Dictionary<AdjustmentType, List<OrderAdjustment>> GenerateAdjustmentsByType(Dictionary<Guid, List<OrderAdjustment>> SalesAdjustmentsByReasonId)
        {
            Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsByType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
            foreach (Guid AdjustmentReasonId in SalesAdjustmentsByReasonId.Keys)
            {
                // The type comes from the cache, so a reason maps to whatever type the cache holds
                // for it.
                AdjustmentType AdjType = DALCache.GetAdjustmentTypeByReasonId(AdjustmentReasonId);
                if (!AdjustmentsByType.ContainsKey(AdjType))
                    AdjustmentsByType.Add(AdjType, new List<OrderAdjustment>());
                AdjustmentsByType[AdjType].AddRange(SalesAdjustmentsByReasonId[AdjustmentReasonId]);
            }
            return AdjustmentsByType;
        }
        /// <summary>
        /// Sums rounded line totals per menu item category name; categories sharing a name add into
        /// one entry. Each line is rounded before summing with Math.Round's default half-to-even
        /// rule, so a line of 0.625 counts as 0.62.
        /// </summary>
        private static Dictionary<string, decimal> GenerateItemCategorySalesDictionary(SalesProcessor sales)
        {
            Dictionary<string, decimal> Sales = new Dictionary<string, decimal>();
            foreach (var menuItemCategoryId in sales.OrderItemsInSalesByMenuItemCategoryId.Keys)
            {
                string MenuItemCategoryName = DALCache.GetMenuItemCategoryName(menuItemCategoryId);
                if (!Sales.ContainsKey(MenuItemCategoryName))
                    Sales.Add(MenuItemCategoryName, decimal.Zero);
                Sales[MenuItemCategoryName] += sales.OrderItemsInSalesByMenuItemCategoryId[menuItemCategoryId].Sum(o => Math.Round(o.Price * o.Quantity, 2));
            }
            return Sales;
        }

        /// <summary>
        /// Adds each sales category processor's Sales total under the category name; duplicate
        /// names merge into one entry.
        /// </summary>
        private static Dictionary<string, decimal> GenerateSalesCategorySalesDictionary(SalesProcessor sales)
        {
            Dictionary<string, decimal> Sales = new Dictionary<string, decimal>();
            foreach (var salesCategoryId in sales.OrderItemProcessorBySalesCategoryId.Keys)
            {
                string SalesCategoryName = DALCache.GetSalesCategoryName(salesCategoryId);
                if (!Sales.ContainsKey(SalesCategoryName))
                    Sales.Add(SalesCategoryName, decimal.Zero);
                Sales[SalesCategoryName] += sales.OrderItemProcessorBySalesCategoryId[salesCategoryId].Sales;
            }
            return Sales;
        }

        /// <summary>
        /// Writes three entries per sales category name, with the suffixes TAXABLE, NONTAXABLE and
        /// TAXEXEMPT, each the item sales of that kind less the matching adjustment amount when the
        /// category has an adjustment processor. Example: 100.00 taxable sales with 5.00 taxable
        /// adjustments gives 95.00 under the category name plus - TAXABLE.
        /// </summary>
        private static Dictionary<string, decimal> GenerateSalesCategoryTaxableAndNonTaxableAndTaxExemptSalesDictionary(SalesProcessor sales)
        {
            Dictionary<string, decimal> Sales = new Dictionary<string, decimal>();
            foreach (var salesCategoryId in sales.OrderItemProcessorBySalesCategoryId.Keys)
            {
                string SalesCategoryNameTaxable = DALCache.GetSalesCategoryName(salesCategoryId) + " - TAXABLE";
                string SalesCategoryNameNonTaxable = DALCache.GetSalesCategoryName(salesCategoryId) + " - NONTAXABLE";
                string SalesCategoryNameTaxExempt = DALCache.GetSalesCategoryName(salesCategoryId) + " - TAXEXEMPT";

                if (!Sales.ContainsKey(SalesCategoryNameTaxable))
                    Sales.Add(SalesCategoryNameTaxable, decimal.Zero);
                // When the category has no adjustment processor, zero is subtracted and the sales
                // pass through unchanged.
                Sales[SalesCategoryNameTaxable] += (sales.OrderItemProcessorBySalesCategoryId[salesCategoryId].SalesTaxable -
                    (sales.AdjustmentProcessorBySalesCategoryId.ContainsKey(salesCategoryId) ? sales.AdjustmentProcessorBySalesCategoryId[salesCategoryId].AdjustmentAmountInSalesTaxable : decimal.Zero));

                if (!Sales.ContainsKey(SalesCategoryNameNonTaxable))
                    Sales.Add(SalesCategoryNameNonTaxable, decimal.Zero);
                Sales[SalesCategoryNameNonTaxable] += (sales.OrderItemProcessorBySalesCategoryId[salesCategoryId].SalesNonTaxable -
                    (sales.AdjustmentProcessorBySalesCategoryId.ContainsKey(salesCategoryId) ? sales.AdjustmentProcessorBySalesCategoryId[salesCategoryId].AdjustmentAmountInSalesNonTaxable : decimal.Zero));

                if (!Sales.ContainsKey(SalesCategoryNameTaxExempt))
                    Sales.Add(SalesCategoryNameTaxExempt, decimal.Zero);
                Sales[SalesCategoryNameTaxExempt] += (sales.OrderItemProcessorBySalesCategoryId[salesCategoryId].SalesTaxExempt -
                    (sales.AdjustmentProcessorBySalesCategoryId.ContainsKey(salesCategoryId) ? sales.AdjustmentProcessorBySalesCategoryId[salesCategoryId].AdjustmentAmountInSalesTaxExempt : decimal.Zero));

            }
            return Sales;
        }

        /// <summary>
        /// Wraps the DsrOutput rows for one element in a DsrListingData, naming the day part from
        /// the cache or UNKNOWN when the id has none. The same element is passed to the output
        /// builder in both element arguments.
        /// </summary>
        private static DsrListingData GenerateDsrElementsData(DsrElements dsrelements, DateTime businessdate, bool includePayments = true)
        {
            DsrListingData dsrData = new DsrListingData();
            dsrData.DayPartName = "UNKNOWN";
            DayPart dp = DALCache.GetDayPartById(dsrelements.DayPartId);
            if (dp!=null)
                dsrData.DayPartName = dp.Name;
            // includePayments is passed through to DsrOutput and defaults to true.
            dsrData.DsrData.AddRange(DsrOutput.GenerateDsrOutputDsrListingRecords(businessdate, dsrelements, dsrelements, DsrOutput.ReturnRecordType.Dsr, includePayments));
            return dsrData;


        }

        /// <summary>
        /// One row per approved deposit-applied purchase or refund payment, with check number,
        /// amount, tip and a total of amount plus tip. Rows use the session business date and keep
        /// traversal order.
        /// </summary>
        public static void DepositsAppliedReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<CreditPaymentRecord> cpr = new List<CreditPaymentRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        foreach (Payment pay in UserSessionFilters.GetPayments_GetApprovedDepositAppliedPurchaseAndRefundPayments(check))
                        {
                            CreditPaymentRecord crr = new CreditPaymentRecord(busdate);
                            if (check.CheckNumber.HasValue)
                                crr.CheckNumber = (int)check.CheckNumber;
                            crr.PaymentAmount = pay.Amount;
                            crr.TipAmount = pay.TipAmount;
                            // Here the total charge includes the tip, for example 50.00 plus 5.00
                            // gives 55.00.
                            crr.TotalChargeAmount = crr.PaymentAmount + crr.TipAmount;
                            cpr.Add(crr);
                        }
                    }
                }
            }
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(cpr, "depositsapplied.xml");
            else
            {
                // An empty record is created only to call the generic ExportToCSV on the list.
                CreditPaymentRecord be = new CreditPaymentRecord();
                be.ExportToCSV<List<CreditPaymentRecord>>(cpr, "depositsapplied", startdate, enddate);
            }
        }

        /// <summary>
        /// Pay-period overload: loads the labor records for the period ending on payPeriodEndDate
        /// and passes that end date as both report dates, which the generator uses only for
        /// ExportToCSV.
        /// </summary>
        public static void EmployeePayroll(DateTime payPeriodEndDate, DALHelper dal, PayPeriodType payPeriodType = PayPeriodType.TwoWeek, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecords = Payroll.GetDailyLaborJobRecordsDictionary(payPeriodType, payPeriodEndDate);
            GenerateEmployeePayrollReport(payPeriodEndDate, payPeriodEndDate, dal, action, dailyLaborJobRecords);
        }
        /// <summary>
        /// Date-range overload: loads the labor records between the two dates and passes the same
        /// dates on.
        /// </summary>
        public static void EmployeePayroll(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary = Payroll.GetDailyLaborJobRecordsByDateRange(reportStartDate, reportEndDate);
            GenerateEmployeePayrollReport(reportStartDate, reportEndDate, dal, action, dailyLaborJobRecordsDictionary);
        }
        /// <summary>
        /// Generates pay records per job id from its daily labor records and writes them newest
        /// business date first; OrderByDescending sorts the whole sequence again, stably, so
        /// employee name only orders records that share a date.
        /// </summary>
        private static void GenerateEmployeePayrollReport(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action, Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary)
        {
            PayData pd = new PayData();
            List<PayRecord> prl = new List<PayRecord>();
            foreach (Guid jobId in dailyLaborJobRecordsDictionary.Keys)
            {
                // Payroll.GeneratePayRecords receives a copy of the job's list made by ToList,
                // together with the job id.
                prl.AddRange(Payroll.GeneratePayRecords(dailyLaborJobRecordsDictionary[jobId].ToList(), jobId, dal));
            }
            // Stable sorting means the earlier name order survives only as a tie-breaker inside
            // each business date.
            foreach (PayRecord data in prl.OrderBy(o => o.EmployeeName).OrderByDescending(o => o.BusinessDate))
            {
                pd.PayRecordData.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<PayData>(pd, "payroll.xml");
            else
                pd.ExportToCSV("payroll", reportStartDate, reportEndDate);
        }
        /// <summary>
        /// Pay-period overload of the time report, passing the period end date as both report
        /// dates.
        /// </summary>
        public static void EmployeeTimeReport(DateTime payPeriodEndDate, DALHelper dal, PayPeriodType payPeriodType = PayPeriodType.TwoWeek, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary = Payroll.GetDailyLaborJobRecordsDictionary(payPeriodType, payPeriodEndDate);
            GenerateEmployeeTimeReport(payPeriodEndDate, payPeriodEndDate, dal, action, dailyLaborJobRecordsDictionary);
        }
        /// <summary>
        /// Date-range overload of the time report.
        /// </summary>
        public static void EmployeeTimeReport(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary = Payroll.GetDailyLaborJobRecordsByDateRange(reportStartDate, reportEndDate);
            GenerateEmployeeTimeReport(reportStartDate, reportEndDate, dal, action, dailyLaborJobRecordsDictionary);
        }
        /// <summary>
        /// Builds one time record per daily labor record, sorts them, then blanks clock-out fields
        /// for records still on the clock. Each OrderBy sorts everything again, stably, so
        /// ClockInTime is the main key and EmployeeName, JobName and ClockInDate break ties in that
        /// order.
        /// </summary>
        private static void GenerateEmployeeTimeReport(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action, Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary)
        {
            TimeDataWithoutPay tdwp = new TimeDataWithoutPay();
            List<TimeRecordWithoutPay> trlwp = new List<TimeRecordWithoutPay>();
            foreach (Guid jobId in dailyLaborJobRecordsDictionary.Keys)
            {
                foreach (DailyLaborJobRecord rec in dailyLaborJobRecordsDictionary[jobId].ToList())
                {
                    trlwp.Add(Payroll.GenerateTimeRecordWithoutPay(rec, jobId, dal));
                }
            }
            // The last OrderBy decides the order; the earlier keys only separate equal clock-in
            // times.
            foreach (TimeRecordWithoutPay data in trlwp.OrderBy(o => o.ClockInDate).OrderBy(o => o.JobName).OrderBy(o => o.EmployeeName).OrderBy(o => o.ClockInTime))
            {
                tdwp.TimeRecordWithoutPayData.Add(data);
            }
            // Runs after sorting, so blanking the clock-out values does not change the order.
            foreach (TimeRecordWithoutPay trwp in tdwp.TimeRecordWithoutPayData)
            {
                // Records still on the clock get empty clock-out date and time strings; others
                // keep their values.
                trwp.ClockOutDate = trwp.StillOnClock ? "" : trwp.ClockOutDate;
                trwp.ClockOutTime = trwp.StillOnClock ? "" : trwp.ClockOutTime;
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<TimeDataWithoutPay>(tdwp, "employeetime.xml");
            else
                tdwp.ExportToCSV("employeetime", reportStartDate, reportEndDate);
        }
        /// <summary>
        /// Pay-period overload of the time-with-pay report.
        /// </summary>
        public static void EmployeeTimeWithPayReport(DateTime payPeriodEndDate, DALHelper dal, PayPeriodType payPeriodType = PayPeriodType.TwoWeek, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary = Payroll.GetDailyLaborJobRecordsDictionary(payPeriodType, payPeriodEndDate);
            GenerateEmployeeTimeWithPayReport(payPeriodEndDate, payPeriodEndDate, dal, action, dailyLaborJobRecordsDictionary);
        }
        /// <summary>
        /// Date-range overload of the time-with-pay report.
        /// </summary>
        public static void EmployeeTimeWithPayReport(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary = Payroll.GetDailyLaborJobRecordsByDateRange(reportStartDate, reportEndDate);
            GenerateEmployeeTimeWithPayReport(reportStartDate, reportEndDate, dal, action, dailyLaborJobRecordsDictionary);
        }
        /// <summary>
        /// Same as the time report but with pay columns, sorted the same way, without the clock-out
        /// blanking step, and written with the same employeetime template and CSV name.
        /// </summary>
        private static void GenerateEmployeeTimeWithPayReport(DateTime reportStartDate, DateTime reportEndDate, DALHelper dal, ReportAction action, Dictionary<Guid, List<DailyLaborJobRecord>> dailyLaborJobRecordsDictionary)
        {
            TimeDataWithPay tdp = new TimeDataWithPay();
            List<TimeRecordWithPay> trp = new List<TimeRecordWithPay>();
            foreach (Guid jobId in dailyLaborJobRecordsDictionary.Keys)
            {
                foreach (DailyLaborJobRecord rec in dailyLaborJobRecordsDictionary[jobId].ToList())
                {
                    trp.Add(Payroll.GenerateTimeRecordWithPay(rec, jobId, dal));
                }
            }
            foreach (TimeRecordWithPay data in trp.OrderBy(o => o.ClockInDate).OrderBy(o => o.JobName).OrderBy(o => o.EmployeeName).OrderBy(o => o.ClockInTime))
            {
                tdp.TimeRecordWithPayData.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<TimeDataWithPay>(tdp, "employeetime.xml");
            else
                tdp.ExportToCSV("employeetime", reportStartDate, reportEndDate);
        }
        /// <summary>
        /// One row per approved gift card purchase or refund payment, with payment option name,
        /// card holder name, card number, approval and reference codes; the total is amount plus
        /// tip and rows carry the range start date.
        /// </summary>
        public static void GiftCardPaymentsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<CreditPaymentRecord> cpr = new List<CreditPaymentRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedGiftCardPurchaseAndRefundPayments(check))
                        {
                            CreditPaymentRecord crr = new CreditPaymentRecord(startdate);
                            if (check.CheckNumber.HasValue)
                                crr.CheckNumber = (int)check.CheckNumber;
                            crr.TransType = check.TransactionType.ToString();
                            // Payments without a payment option id show UNKNOWN instead of a
                            // lookup.
                            crr.PaymentName = pay.PaymentOptionId == Guid.Empty ? "UNKNOWN" : dal.GetPaymentOptionName(pay.PaymentOptionId);
                            crr.PaymentAmount = pay.Amount;
                            crr.TipAmount = pay.TipAmount;
                            crr.TotalChargeAmount = crr.PaymentAmount + crr.TipAmount;
                            // The guest name joins first and last name with one space.
                            crr.GuestName = pay.CardDetails.FirstName + " " + pay.CardDetails.LastName;
                            crr.GuestCardInfo = pay.CardDetails.CardNumber;
                            crr.ApprovalCode = pay.ApprovalCode;
                            crr.ReferencCode = pay.ReferenceCode;
                            cpr.Add(crr);
                        }
                    }
                }
            }
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(cpr, "giftcardpayments.xml");
            else
            {
                CreditPaymentRecord crr = new CreditPaymentRecord();
                crr.ExportToCSV<List<CreditPaymentRecord>>(cpr, "giftcardpayments", startdate, enddate);
            }
        }
        /// <summary>
        /// Same row layout for approved credit payments, but payments on checks without a number
        /// are dropped and no payment option name is filled.
        /// </summary>
        public static void CreditPaymentsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<CreditPaymentRecord> cpr = new List<CreditPaymentRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedCreditPurchaseAndRefundPayments(check))
                        {
                            // Only numbered checks produce a row; payments on unnumbered checks
                            // are left out of the output.
                            if (check.CheckNumber.HasValue)
                            {
                                CreditPaymentRecord crr = new CreditPaymentRecord(startdate)
                                {
                                    CheckNumber = check.CheckNumber.Value,
                                    TransType = check.TransactionType.ToString(),
                                    PaymentAmount = pay.Amount,
                                    TipAmount = pay.TipAmount
                                };
                                // Total charge is amount plus tip, for example 40.00 with an 8.00
                                // tip gives 48.00.
                                crr.TotalChargeAmount = crr.PaymentAmount + crr.TipAmount;
                                crr.GuestName = pay.CardDetails.FirstName + " " + pay.CardDetails.LastName;
                                crr.GuestCardInfo = pay.CardDetails.CardNumber;
                                crr.ApprovalCode = pay.ApprovalCode;
                                crr.ReferencCode = pay.ReferenceCode;
                                cpr.Add(crr);
                            }
                        }
                    }
                }
            }
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(cpr, "creditpayments.xml");
            else
            {
                CreditPaymentRecord crr = new CreditPaymentRecord();
                crr.ExportToCSV<List<CreditPaymentRecord>>(cpr, "creditpayments", startdate, enddate);
            }
        }

        /// <summary>
        /// Adds up count, refund count and rounded price per menu item over the order items that
        /// itemReportType selects, skipping items Logic.Sales marks as not in gross sales, then
        /// lists them by category display order and item display order.
        /// </summary>
        public static void ItemSalesReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel, ItemReportType itemReportType = ItemReportType.Sales)
        {
            // Overwritten by GetOrderItems for each check; with no checks in the range the output
            // keeps the name items.
            string stitle = "items";
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            // One record per menu item id across the whole range.
            Dictionary<Guid, ItemSalesRecord> itemSales = new Dictionary<Guid, ItemSalesRecord>();
            //examine the sales for each order item qualifying for item sales report
            //Report includes Itemized Sales
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    // Also returns the file prefix for this report type, for example
                    // giftcardsissued.
                    IEnumerable<OrderItem> oiList = GetOrderItems(itemReportType, check, out stitle);
                    foreach (OrderItem oi in oiList)
                    {
                        if (!Logic.Sales.OrderItemIsNotInGrossSales(adjustmentsNotInGross, oi))
                        {
                            if (!itemSales.ContainsKey(oi.MenuItemId))
                            {
                                // New records carry the range start date.
                                ItemSalesRecord rec = new ItemSalesRecord(startdate);
                                LoadItemSalesData(dal, oi, rec);
                                itemSales.Add(oi.MenuItemId, rec);
                            }
                            UpdateItemSalesRecordPriceAndCounts(oi, itemSales[oi.MenuItemId]);
                        }
                    }
                }
            }
            //here I want to use the iser sales records to generate the SalesRecords to export to Excel
            ItemSalesData csd = new ItemSalesData();
            // Groups by category display order, and items within a group sort by their own display
            // order below.
            var query2 = from data in itemSales.Values
                         group data by data.MenuItemCategoryDisplayOrder
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            foreach (var categoryGroup in query2.OrderBy(o => o.key))
            {
                foreach (ItemSalesRecord data in categoryGroup.elements.OrderBy(ee => ee.ItemDisplayOrder))
                {
                    csd.ItemSales.Add(data);
                }
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<ItemSalesData>(csd, stitle + ".xml");
            else
                csd.ExportToCSV(stitle, startdate, enddate);
        }
        /// <summary>
        /// Adds up values per menu item, serving option and component triple, counting only items
        /// that have at least one serving option and one component. An item with 2 options and 3
        /// components updates 6 records, and each one takes the item's full price and quantity as
        /// well as its option and component values.
        /// </summary>
        public static void ItemSalesWithServingOptionsAndComponentsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel, ItemReportType itemReportType = ItemReportType.Sales)
        {
            string stitle = "items";
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            Dictionary<string, ItemSalesRecordWithServingOptionAndComponent> itemSales = new Dictionary<string, ItemSalesRecordWithServingOptionAndComponent>();
            //examine the sales for each order item qualifying for item sales report
            //Report includes Itemized Sales
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    // The business date is computed per check but is the same for every check of
                    // one session.
                    DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                    IEnumerable<OrderItem> oiList = GetOrderItems(itemReportType, check, out stitle);
                    foreach (OrderItem oi in oiList)
                    {
                        if (!Logic.Sales.OrderItemIsNotInGrossSales(adjustmentsNotInGross, oi))
                        {
                            // Items missing either serving options or components are skipped
                            // entirely.
                            if (oi.ServingOptions.Any() & oi.Components.Any())
                            {
                                foreach (OrderItemServingOption oiso in oi.ServingOptions)
                                {
                                    foreach (OrderItemComponent Component in oi.Components)
                                    {
                                        // The key joins the three GUID strings without separators.
                                        string ID = oi.MenuItemId.ToString() + oiso.ServingOptionId.ToString() + Component.ComponentId.ToString();
                                        if (!itemSales.ContainsKey(ID))
                                        {
                                            // Records here take the session business date, unlike
                                            // the plain item report.
                                            ItemSalesRecordWithServingOptionAndComponent rec = new ItemSalesRecordWithServingOptionAndComponent(busdate);
                                            LoadItemSalesData(dal, oi, rec);
                                            LoadServingOptionData(dal, oiso, rec);
                                            LoadComponentData(dal, Component, rec);
                                            itemSales.Add(ID, rec);
                                        }
                                        UpdateItemSalesRecordPriceAndCounts(oi, itemSales[ID]);
                                        UpdateOptionPriceAndCount(oi, oiso, itemSales[ID]);
                                        UpdateComponentPriceAndCount(oi, Component, itemSales[ID]);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            //here I want to use the iser sales records to generate the SalesRecords to export to Excel
            ItemSalesDataWithServingOptionAndComponent csd = new ItemSalesDataWithServingOptionAndComponent();
            var query2 = from data in itemSales.Values
                         group data by data.MenuItemCategoryDisplayOrder
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            foreach (var categoryGroup in query2.OrderBy(o => o.key))
            {
                foreach (ItemSalesRecordWithServingOptionAndComponent data in categoryGroup.elements.OrderBy(ee => ee.ItemDisplayOrder))
                {
                    csd.ItemSales.Add(data);
                }
            }
            // The suffix turns items into itemswithsoco, or giftcardsissued into
            // giftcardsissuedwithsoco, for both the template and CSV names.
            stitle += "withsoco";
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<ItemSalesDataWithServingOptionAndComponent>(csd, stitle + ".xml");
            else
                csd.ExportToCSV(stitle, startdate, enddate);
        }
        /// <summary>
        /// Picks the order-item filter and file prefix for a report type; any other type falls back
        /// to sales items with prefix items. The result is copied into a list with ToList.
        /// </summary>
        private static IEnumerable<OrderItem> GetOrderItems(ItemReportType itemReportType, Check check, out string fileprefix)
        {
            List<OrderItem> toReturnOiList; ;
            switch (itemReportType)
            {
                case ItemReportType.Sales:
                    toReturnOiList = UserSessionFilters.GetSalesItems(check.OrderItems).ToList();
                    fileprefix = "items";
                    break;
                case ItemReportType.GiftCardsIssued:
                    toReturnOiList = UserSessionFilters.GetGiftCardsIssuedItems(check.OrderItems).ToList();
                    fileprefix = "giftcardsissued";
                    break;
                case ItemReportType.Paidouts:
                    toReturnOiList = UserSessionFilters.GetPaidoutItems(check.OrderItems).ToList();
                    fileprefix = "paidouts";
                    break;
                case ItemReportType.Dontations:
                    toReturnOiList = UserSessionFilters.GetNonRevenueSalesItems(check.OrderItems).ToList();
                    fileprefix = "nrsales";
                    break;
                case ItemReportType.Deposits:
                    toReturnOiList = UserSessionFilters.GetDepositItems(check.OrderItems).ToList();
                    fileprefix = "deposits";
                    break;
                default:
                    toReturnOiList = UserSessionFilters.GetSalesItems(check.OrderItems).ToList();
                    fileprefix = "items";
                    break;
            }
            return toReturnOiList;
        }
        /// <summary>
        /// Copies the serving option's name onto the record.
        /// </summary>
        private static void LoadServingOptionData(DALHelper dal, OrderItemServingOption oiso, ItemSalesRecordWithServingOption isr)
        {
            isr.OptionName = dal.GetServingOptionName(oiso.ServingOptionId);
        }
        /// <summary>
        /// Adds option price times item quantity, rounded to two places, and counts the whole item
        /// quantity, unrounded and without any placement share.
        /// </summary>
        private static void UpdateOptionPriceAndCount(OrderItem oi, OrderItemServingOption oiso, ItemSalesRecordWithServingOption isr)
        {
            isr.OptionPrice += Math.Round(oiso.Price * oi.Quantity, 2);
            if (oi.TransactionType == OrderTransactionType.Refund)
                isr.OptionRefundCount += oi.Quantity;
            else
                isr.OptionCount += oi.Quantity;
        }
        /// <summary>
        /// Copies the component's name onto the record.
        /// </summary>
        private static void LoadComponentData(DALHelper dal, OrderItemComponent oic, ItemSalesRecordWithServingOptionAndComponent isr)
        {
            isr.ComponentName = dal.GetComponentNameById(oic.ComponentId);
        }
        /// <summary>
        /// Adds component price times item quantity, rounded, and counts the whole item quantity
        /// regardless of placement, unlike GetComponentCount in the component reports.
        /// </summary>
        private static void UpdateComponentPriceAndCount(OrderItem oi, OrderItemComponent oic, ItemSalesRecordWithServingOptionAndComponent isr)
        {
            isr.ComponentPrice += Math.Round(oic.Price * oi.Quantity, 2);
            if (oi.TransactionType == OrderTransactionType.Refund)
                isr.ComponentRefundCount += oi.Quantity;
            else
                isr.ComponentCount += oi.Quantity;
        }
        /// <summary>
        /// Looks up the item name, the category name through the item's category id, the sales
        /// category name and the two display orders used for sorting.
        /// </summary>
        private static void LoadItemSalesData(DALHelper dal, OrderItem oi, IItemSalesRecord isr)
        {
            isr.Name = dal.GetMenuItemName(oi.MenuItemId);
            isr.ItemCategory = dal.GetMenuItemCategoryNameById(dal.GetMenuItemMenuItemCategoryId(oi.MenuItemId));
            isr.SalesCategory = dal.GetSalesCategoryNameByMenuItemId(oi.MenuItemId);
            isr.ItemDisplayOrder = dal.GetMenuItemDisplayOrder(oi.MenuItemId);
            isr.MenuItemCategoryDisplayOrder = dal.GetMenuItemMenuItemCategoryDisplayOrder(oi.MenuItemId);
        }
        /// <summary>
        /// Adds the rounded line total Price times Quantity to Price for sales and refunds alike;
        /// only the count column differs. Example: 2 refunded at 6.50 add 13.00 to Price and 2 to
        /// RefundCount.
        /// </summary>
        private static void UpdateItemSalesRecordPriceAndCounts(OrderItem oi, IItemSalesRecord isr)
        {
            isr.Price += Math.Round(oi.Price * oi.Quantity, 2);
            if (oi.TransactionType == OrderTransactionType.Refund)
                isr.RefundCount += oi.Quantity;
            else
                isr.Count += oi.Quantity;
        }

        /// <summary>
        /// Lists the menu items, ordered by name, each priced as its first pricing level plus the
        /// prices of its default components, then adds a row per serving option that changes that
        /// price.
        /// </summary>
        public static void MenuItemPricesReport(DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            MenuItemListingData mild = new MenuItemListingData();
            // Items come from DALHelper.Instance, already ordered by name.
            foreach (MenuItem mi in DALHelper.Instance.GetListOfMenuItemsOrderByName())
            {
                MenuItemListingRecord record = new MenuItemListingRecord();
                record.ItemName = mi.Name;
                record.ItemDescription = mi.Description;
                if (mi.ExternalCode.HasValue)
                    record.ExternalCode = mi.ExternalCode.Value;
                record.ItemCategorey = DALCache.GetMenuItemMenuItemCategoryName(mi.MenuItemId);
                record.ItemPrice = default(decimal);
                // Only the first pricing level junction counts toward the base price, and only
                // when it has a pricing level.
                if (mi.PricingLevelJunctions.Any())
                {
                    PricingLevelJunction plj = mi.PricingLevelJunctions.First();
                    if (plj.PricingLevel != null)
                        record.ItemPrice += (decimal)plj.PricingLevel.Price;
                }
                // Counts default components per component category; the count chooses each
                // component's pricing layer below.
                Dictionary<Guid, int> componentCount = new Dictionary<Guid, int>();
                //calc out how many modifiers of each type
                foreach (MenuItemComponent detail in mi.MenuItemComponents.Where(o => o.IsDefault))
                {
                    if (detail.Component != null)
                    {
                        if (componentCount.ContainsKey(detail.Component.ComponentCategoryId))
                        {
                            componentCount[detail.Component.ComponentCategoryId] += 1;
                        }
                        else
                        {
                            componentCount.Add(detail.Component.ComponentCategoryId, 1);
                        }
                    }
                }
                //loop through each modifier and add the price of the hightest level that isn't higher than the componentsInItem
                foreach (MenuItemComponent detail in mi.MenuItemComponents.Where(o => o.IsDefault))
                {
                    // Components without a loaded Component object add nothing to the price.
                    if (detail.Component != null)
                    {
                        // Fallback tracking: the highest layer met so far that has a nonzero
                        // price.
                        int maxLayer = 0;
                        decimal price = default(decimal);
                        foreach (PricingLevelJunction plj in detail.Component.PricingLevelJunctions)
                        {
                            if (plj.PricingLevel != null)
                            {
                                // A level whose layer equals the number of default components in
                                // the same category wins and stops the search. Example: two
                                // default components in one category take their layer 2 price;
                                // with three defaults and only layers 1 and 2 priced, the highest
                                // nonzero layer, 2, is used whatever order the levels come in.
                                if (plj.PricingLevel.Layer == componentCount[detail.Component.ComponentCategoryId])
                                {
                                    price = (decimal)plj.PricingLevel.Price;
                                    break;
                                }
                                else if ((plj.PricingLevel.Layer > maxLayer) && (decimal)plj.PricingLevel.Price != 0)
                                {
                                    price = (decimal)plj.PricingLevel.Price;
                                    maxLayer = plj.PricingLevel.Layer;
                                }
                            }
                        }
                        // The chosen price, or zero when no level qualifies, is added to the
                        // item's price.
                        record.ItemPrice += price;
                    }
                }
                mild.MenuItems.Add(record);

                // Serving option rows come right after their item's row.
                if (mi.MenuItemComponentServingOptions.Count > 0) //add serving options too
                {
                    foreach (MenuItemComponentServingOption mcso in mi.MenuItemComponentServingOptions)
                    {
                        bool valueChanged = false;
                        // Starts from the finished item record, name and price included.
                        MenuItemListingRecord soRecord = new MenuItemListingRecord(record);
                        // The row name is the item name, a dash, and the serving option's name.
                        soRecord.ItemName = soRecord.ItemName + " - " + mcso.ServingOption.Name;
                        // A set, nonzero percentage scales the whole item price: 10.00 with 0.15
                        // becomes 11.50.
                        if (mcso.ServingOption.ChangeMenuItemTotalPriceByPct != 0 & mcso.ServingOption.ChangeMenuItemTotalPriceByPct.HasValue)
                        {
                            soRecord.ItemPrice += soRecord.ItemPrice * (decimal)mcso.ServingOption.ChangeMenuItemTotalPriceByPct.Value;
                            valueChanged = true;
                        }
                        else
                        {
                            // Otherwise the first pricing level with a positive price is added and
                            // the search stops; with none, the price stays the same and no row is
                            // added.
                            decimal price = default(decimal);
                            foreach (PricingLevelJunction plj in mcso.PricingLevelJunctions)
                            {
                                if (plj.PricingLevel != null)
                                {
                                    if ((decimal)plj.PricingLevel.Price > price)
                                    {
                                        price = (decimal)plj.PricingLevel.Price;
                                        valueChanged = true;
                                        break;
                                    }
                                }
                            }
                            soRecord.ItemPrice += price;

                        }
                        // if the serving option doesn't differ from the item price don't add otherwise it will duplicate in excel
                        if (valueChanged)
                            mild.MenuItems.Add(soRecord);
                    }
                }
            }

            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<MenuItemListingData>(mild, "menuitems.xml");
            else
                mild.ExportToCSV("menuitems", DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// Builds a one-day checkout for one user from the sessions they own or are assigned to,
        /// plus their own paid-outs and cash-outs, and opens it in Excel with header rows, DSR rows
        /// and cash and tip lines.
        /// </summary>
        public static void ServerCheckout(DateTime businessDate, Guid userId, ServerCheckoutCheckStatus.CheckStatus checkStatus, ServerCheckoutCheckStatus.CheckTense checkTense, DALHelper dal, ReportAction reportAction)
        {
            // An empty user id is rejected before any data is fetched.
            if (userId == Guid.Empty)
                throw new Exception("The userId cannot be empty or null");
            ServerCheckoutData scd = new ServerCheckoutData();
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            // Start and end are the same business date, so this fetches a single day's sessions.
            List<UserSession> sessions = UserSessions.GetUserSessionsByBusinessDates(businessDate, businessDate);
            // A session counts as owned when its Owners contains the user and as assigned when its
            // AssignedUsers does; one session can be in both lists.
            List<UserSession> ownedSessions = sessions.Where(userSession => userSession.Owners.Contains(userId)).ToList();
            List<UserSession> assignedSessions = sessions.Where(userSession => userSession.AssignedUsers.Contains(userId)).ToList();
            List<PaidOut> paidoutsRaw = Paidout.GetPaidoutsByBusinessDates(businessDate, businessDate);
            // Paid-outs and cash-outs are narrowed to the user's own records, whichever check
            // tense is chosen.
            List<PaidOut> paidouts = paidoutsRaw.Where(o => o.UserId == userId).ToList();
            List<Cashout> cashoutsRaw = Cashouts.GetCashoutsByBusinessDates(businessDate, businessDate);
            List<Cashout> cashouts = cashoutsRaw.Where(o => o.UserId == userId).ToList();

            //get the user sessions to use based on if the checks are owned or assigned
            List<UserSession> sessionsToUse = ownedSessions;
            // Any tense other than Owned or Assigned keeps the owned sessions.
            if (checkTense == ServerCheckoutCheckStatus.CheckTense.Owned)
                sessionsToUse = ownedSessions;
            else if (checkTense == ServerCheckoutCheckStatus.CheckTense.Assigned)
                sessionsToUse = assignedSessions;

            //Create the CheckOpenOrClosedFilter fropm the input of the user
            CheckOpenOrClosedFilter CheckFilter = CheckOpenOrClosedFilter.AllChecks; ;
            // Maps the requested status onto the DSR check filter; anything other than Closed or
            // Open means all checks.
            switch (checkStatus)
            { 
                case ServerCheckoutCheckStatus.CheckStatus.Closed:
                    CheckFilter = CheckOpenOrClosedFilter.ClosedOnly;
                    break;
                case ServerCheckoutCheckStatus.CheckStatus.Open:
                    CheckFilter = CheckOpenOrClosedFilter.OpenOnly;
                    break;
                default:
                    CheckFilter = CheckOpenOrClosedFilter.AllChecks;
                    break;
            }
            
            // Without matching sessions no rows are added and an empty checkout opens.
            if (sessionsToUse.Count > 0)
            {
                // Values.First reads the single whole-day element that GenerateDSRElements builds.
                DsrElements dsre = GenerateDSRElements(sessionsToUse, paidouts, cashouts, businessDate, adjustmentsNotInGross, false, CheckFilter).Values.First();
                // Header rows: site name, user name, business date and the current time, each with
                // amount 0.
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord(dal.GetSiteName(), 0));
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord(dal.GetUserNameById(userId), 0));
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord(businessDate.ToShortDateString(), 0));
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord(DateTime.Now.ToShortTimeString(), 0));
                // The DSR rows use the ServerCheckout record type and include payments.
                scd.ServerCheckoutRecords.AddRange(DsrOutput.GenerateDsrOutputServerCheckoutRecords(businessDate, dsre, dsre, DsrOutput.ReturnRecordType.ServerCheckout, true));
                // Cash In adds collected and refunded cash; Tips adds credit and alternate tips
                // with their refunds; Cash Owed is Cash In less Tips. Example: cash 200, no cash
                // refunds, credit tips 30 and alternate tips 10 give 200, 40 and 160. Gift card
                // tips are not part of Tips.
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord("Cash In", dsre.CashCollected + dsre.CashRefunded));
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord("Tips", dsre.CreditTotalTips + dsre.CreditTotalTipsRefunded + dsre.AlternateTotalTips + dsre.AlternateTotalTipsRefunded));
                scd.ServerCheckoutRecords.Add(DsrOutput.GenerateServerCheckoutRecord("Cash Owed", (dsre.CashCollected + dsre.CashRefunded) - (dsre.CreditTotalTips + dsre.CreditTotalTipsRefunded + dsre.AlternateTotalTips + dsre.AlternateTotalTipsRefunded)));
            }
            Excel.OpenWithExcel<ServerCheckoutData>(scd, "servercheckout.xml");
        }
        /// <summary>
        /// Counts serving options sold on master-check order items, refunds apart, skipping any
        /// item that carries an adjustment whose reason id is in the not-in-gross list. Output
        /// keeps dictionary order with no sort, and no prices are summed.
        /// </summary>
        public static void ServingOptionSalesReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<AdjustmentReason> adjustmentsNotInGross = DALCache.AdjustmentReasonsNotInGrossSales();
            // One record per serving option id for the whole range.
            Dictionary<Guid, ServingOptionSalesRecord> servingOptionSales = new Dictionary<Guid, ServingOptionSalesRecord>();

            //examine the sales for each order item qualifying for serving option sales report
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (OrderItem oi in userSession.MasterCheck.OrderItems)
                {
                    bool isNotInGross = false;
                    if (oi.OrderItemAdjustments!=null)
                        isNotInGross = oi.OrderItemAdjustments.Where(oia => adjustmentsNotInGross.Count(ar => ar.AdjustmentReasonId == oia.AdjustmentReasonId) > 0).Count() > 0;
                    if (!isNotInGross)
                    {
                        foreach (OrderItemServingOption oiso in oi.ServingOptions)
                        {
                            if (!servingOptionSales.ContainsKey(oiso.ServingOptionId))
                            {
                                // The record takes the business date of the session where the
                                // option first appears.
                                ServingOptionSalesRecord rec = new ServingOptionSalesRecord(busdate);
                                rec.Name = dal.GetServingOptionName(oiso.ServingOptionId);
                                rec.ServingOptionCategory = dal.GetServingOptionCategoryName(oiso.ServingOptionId);
                                // Counts the item quantity once per option, rounded to two places;
                                // multiplying by 1 leaves the value as it is before rounding.
                                if (oi.TransactionType == OrderTransactionType.Refund)
                                    rec.RefundCount += Math.Round(1 * oi.Quantity, 2);
                                else
                                    rec.Count += Math.Round(1 * oi.Quantity, 2);
                                servingOptionSales.Add(oiso.ServingOptionId, rec);
                            }
                            else
                            {
                                if (oi.TransactionType == OrderTransactionType.Refund)
                                    servingOptionSales[oiso.ServingOptionId].RefundCount += Math.Round(1 * oi.Quantity, 2);
                                else
                                    servingOptionSales[oiso.ServingOptionId].Count += Math.Round(1 * oi.Quantity, 2);
                            }
                        }
                    }

                }
            }
            //here I want to use the iser sales records to generate the SalesRecords to export to Excel
            ServingOptionSalesData csd = new ServingOptionSalesData();
            // Records go out in dictionary enumeration order.
            foreach (ServingOptionSalesRecord data in servingOptionSales.Values)
            {
                csd.ServingOptionSales.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(csd, "servingoptions.xml");
            else
                csd.ExportToCSV("servingoptions", startdate, enddate);

        }
        #region CheckListingFunctions

        /// <summary>
        /// Fills a check listing record's number, place, owners, totals per payment medium, item
        /// sales, adjustments, tax, gratuities and the check-versus-media difference. Area and
        /// location come from the session's master check, not from chk.
        /// </summary>
        private static void CreateCheckListingRecord(UserSession us, Check chk, DALHelper dal, ref CheckListingRecord clr)
        {
            // A check with no number is listed as 0.
            if (chk.CheckNumber.HasValue)
                clr.CheckNumber = (int)chk.CheckNumber;
            else
                clr.CheckNumber = 0;
            clr.Location = dal.GetLocationNameById(us.MasterCheck.SourceLocationId);
            clr.Area = dal.GetAreaNameByLocationId(us.MasterCheck.SourceLocationId);
            // Joins owner names, each followed by a semicolon and a space, so two owners read A;
            // B; and a session with no owners leaves null.
            string owners = us.Owners.Aggregate((string)null, (current, owner) => current + dal.GetUserNameById(owner) + "; ");
            clr.SessionOwners = owners;
            // pc collects the payments that count toward the totals, built in two passes below.
            Collection<Payment> pc = new Collection<Payment>();
            //iterate through the payment records and grab any paid purchase, deposit or over payment records
            foreach (Payment appliedPayment in chk.AppliedPayments)
            {
                // First pass: payments marked Paid whose transaction is a purchase, a deposit or
                // an over-pay.
                if (
                    appliedPayment.PaymentStatus == AuthorizationStatus.Paid
                    &
                    (
                    appliedPayment.TransactionType == TransactionType.Purchase
                    |
                    appliedPayment.TransactionType == TransactionType.Deposit
                    |
                    appliedPayment.TransactionType == TransactionType.OverPay
                    )
                    )
                    pc.Add(appliedPayment);
            }
            // Second pass: a refund is added when a collected payment names it as ParentPaymentId,
            // the first such payment is an over-pay, and the refund is not already in pc.
            foreach (Payment appliedPayment in chk.AppliedPayments)
            {
                //add a refund payment only when it belongs to an over payment
                if (appliedPayment.TransactionType == TransactionType.Refund
                    && pc.Any(o => o.ParentPaymentId == appliedPayment.PaymentId)
                    )
                {
                    //check to see if the record is already in there
                    if (pc.First(o => o.ParentPaymentId == appliedPayment.PaymentId).TransactionType == TransactionType.OverPay)
                    {
                        if (!pc.Any(o => o.PaymentId == appliedPayment.PaymentId))
                        {
                            pc.Add(appliedPayment);
                        }
                    }
                }
            }
            //iterate through those records and add them up
            foreach (Payment p in pc)
            {
                // MediaCollected takes every payment in pc, even one whose type matches none of
                // the branches below; tips go to per-medium totals only for credit, gift card and
                // alternate.
                clr.MediaCollected += p.Amount;
                if (p.PaymentType == PaymentType.Cash)
                    clr.CashPayments += p.Amount;
                else if (p.PaymentType == PaymentType.Credit)
                {
                    clr.CreditPayments += p.Amount;
                    clr.CreditTips += p.TipAmount;
                }
                else if (p.PaymentType == PaymentType.GiftCard)
                {
                    clr.GiftCardPayments += p.Amount;
                    clr.GiftCardTips += p.TipAmount;
                }
                else if (p.PaymentType == PaymentType.Alternate)
                {
                    clr.AlternatePayments += p.Amount;
                    clr.AlternateTips += p.TipAmount;
                }
                else if (p.PaymentType == PaymentType.Deposit)
                {
                    clr.DepositsApplied += p.Amount;
                }
            }
            //itemzed sales
            foreach (OrderItem order in chk.OrderItems)
            {
                // Each line adds its rounded Price times Quantity; adjustments count only on items
                // that are not tax exempt.
                clr.ItemSales += Math.Round(order.Price * order.Quantity, 2);
                //add item associated adjustments for taxable items
                if (!order.TaxExempt)
                {
                    if (order.OrderItemAdjustments!=null)
                    {
                        foreach (OrderAdjustment oa in order.OrderItemAdjustments)
                        {
                            clr.AppliedAdjustments += oa.ExtendedAppliedAdjustmentAmount;
                        }
                    }
                }
            }
            // Tax collected starts from the check's TaxOwed and gains each gratuity's owed taxes
            // below.
            clr.TaxCollected += chk.TaxOwed;
            clr.TaxForgiven += chk.TaxForgiven;
            foreach (CheckGratuity cg in chk.CheckGratuities)
            {
                // Gratuity amounts and their taxes are both counted in the amount due used below.
                clr.Gratuities += cg.GratuityAmount;
                clr.TaxCollected += cg.CheckGratuityTaxes.Sum(o => o.Owed);
            }
            // Payments by medium less the amount due. Example: 10.00 cash and 20.00 credit against
            // 28.00 items, 2.00 adjustments, 2.10 tax and no gratuity gives 30.00 − 28.10 = 1.90.
            // Tips and MediaCollected are not part of it.
            clr.CheckVsMedia = clr.CashPayments + clr.CreditPayments + clr.GiftCardPayments + clr.DepositsApplied + clr.AlternatePayments - (clr.ItemSales - clr.AppliedAdjustments + clr.TaxCollected + clr.Gratuities);
        }
        #endregion
        #region ItemListingFunctions

        /// <summary>
        /// Builds one item listing line from an order item: quantity in ItemQuantity or
        /// RefundQuantity, rounded line price, tax and adjustments for taxable items or forgiven
        /// tax for exempt ones, send time, day part, pricing override and, on request, components.
        /// </summary>
        public static ItemListingRecord ItemListingRecordFromOrderItem(OrderItem oi, DALHelper dal, DateTime CheckBusDate, bool includeComponents = false)
        {
            ItemListingRecord ilr = new ItemListingRecord();
            ilr.ItemName = dal.GetMenuItemName(oi.MenuItemId);
            if (oi.TransactionType == OrderTransactionType.Refund)
                ilr.RefundQuantity += oi.Quantity;
            else
                ilr.ItemQuantity += oi.Quantity;
            // The line price is Price times Quantity rounded to two places, for both sales and
            // refunds.
            ilr.ItemPrice += Math.Round(oi.Price * oi.Quantity, 2);
            // Tax exempt items report their tax as forgiven and add no adjustments.
            if (!oi.TaxExempt)
            {
                ilr.ItemTaxCollected += oi.Tax;
                if (oi.OrderItemAdjustments != null)
                {
                    foreach (OrderAdjustment oa in oi.OrderItemAdjustments)
                    {
                        ilr.ItemAppliedAdjustments += oa.ExtendedAppliedAdjustmentAmount;
                    }
                }
            }
            else
            {
                ilr.ItemTaxForgiven += oi.Tax;
            }
            // Items never sent use midnight of the check's business date as their send time.
            ilr.SentForPrepOn = (oi.SentForPrepOn ?? new DateTimeOffset(CheckBusDate)).DateTime;
            //if the day part is not set look it up by the time the item was sent
            if (oi.DayPartId == Guid.Empty)
                oi.DayPartId = DALCache.GetDayPartId(ilr.SentForPrepOn);
            // An empty DayPartId is first filled on the order item itself from the send time, so
            // the change stays on the caller's object; an id with no cached day part reads
            // UNKNOWN.
            DayPart dp = DALCache.GetDayPartById(oi.DayPartId);
            if (dp!=null)
                ilr.DayPart = dp.Name;
            else
                ilr.DayPart = "UNKNOWN";
            // PricingOverrideName stays unset when there is no override id, and reads UNKNOWN when
            // the id has no cached override.
            if (oi.PricingOverrideId!=null && oi.PricingOverrideId != Guid.Empty)
            {
                PricingOverride po = DALCache.GetPricingOverrideById((Guid)oi.PricingOverrideId);
                if (po!=null)
                    ilr.PricingOverrideName = po.Name;
                else
                    ilr.PricingOverrideName = "UNKNOWN";
            }
            // Component prices are multiplied by the item quantity, and Half holds the placement
            // name as text.
            if (includeComponents)
            {
                ilr.ComponentsSpecified = true;
                foreach (OrderItemComponent component in oi.Components)
                {
                    ComponentListingRecord clr = new ComponentListingRecord();
                    clr.ComponentName = dal.GetComponentNameById(component.ComponentId);
                    clr.ComponentPrice = Math.Round(component.Price * oi.Quantity, 2);
                    clr.Half = component.PlacementLocation.ToString();
                    ilr.Components.Add(clr);
                }
            }
            return ilr;
        }
        #endregion
        #region TableTurn Report

        /// <summary>
        /// Reports table occupancy for sessions with pre-authorizations: earliest pre-authorization
        /// time and type, first and last approved purchase payment times, payment and tip totals,
        /// and minutes from pre-authorization to last payment, sorted by pre-authorization time.
        /// </summary>
        public static void TableTurnReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action = ReportAction.OpenToExcel)
        {
            List<TableTurnRecord> tablestuffrecs = new List<TableTurnRecord>();
            foreach (UserSession userSession in UserSessions.GetUserSessionsByBusinessDates(startdate, enddate))
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                // Only sessions with at least one pre-authorization produce a row.
                if (userSession.PreAuthorizations!=null && userSession.PreAuthorizations.Count > 0)
                {
                    TableTurnRecord tstrec = new TableTurnRecord(busdate);
                    // A session with no location gets UNKNOWN for location and area.
                    if (userSession.LocationId == Guid.Empty)
                    {
                        tstrec.Location = "UNKNOWN";
                        tstrec.Area = "UNKNOWN";
                    }
                    else
                    {
                        tstrec.Location = dal.GetLocationNameById(userSession.LocationId);
                        tstrec.Area = dal.GetAreaNameByLocationId(userSession.LocationId);
                    }
                    tstrec.NumberInParty = userSession.NumberInParty;
                    tstrec.SessionStartTime = userSession.StartTime.DateTime;
                    tstrec.SessionEndTime = userSession.EndTime.DateTime;
                    tstrec.SessionModifiedDate = userSession.ModifiedDate.DateTime;
                    // Seeds with the first pre-authorization; the loop then keeps the earliest
                    // timestamp and its payment type.
                    tstrec.PreAuthTime = (userSession.PreAuthorizations[0].TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                    tstrec.PreAuthType = userSession.PreAuthorizations[0].PaymentType.ToString();
                    foreach (Payment pay in userSession.PreAuthorizations)
                    {
                        if ((pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime < tstrec.PreAuthTime)
                        {
                            tstrec.PreAuthTime = (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                            tstrec.PreAuthType = pay.PaymentType.ToString();
                        }
                    }
                    // Equals DateTime.MinValue and acts as the not-set marker. A payment with no
                    // timestamp maps to DateTimeOffset.MinValue, whose DateTime is the same value,
                    // so it reads as not set rather than as a time.
                    DateTime nulldatetime = new DateTime();
                    if (userSession.Checks != null && userSession.Checks.Count > 0)
                    {
                        foreach (Check chk in userSession.Checks)
                        {
                            if (chk.AppliedPayments != null)
                            {
                                // Tracks the earliest and latest approved purchase payment times
                                // and sums amounts and tips across all of the session's checks.
                                foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedPurchasePayments(chk))
                                {
                                    if (tstrec.FirstPaymentTime == nulldatetime)
                                        tstrec.FirstPaymentTime = (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                                    else
                                        if (tstrec.FirstPaymentTime > (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime)
                                            tstrec.FirstPaymentTime = (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                                    if (tstrec.LastPaymentTime == nulldatetime)
                                        tstrec.LastPaymentTime = (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                                    else
                                        if (tstrec.LastPaymentTime < (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime)
                                            tstrec.LastPaymentTime = (pay.TransactionTimestamp ?? DateTimeOffset.MinValue).DateTime;
                                    tstrec.TotalPayments += pay.Amount;
                                    tstrec.TotalTips += pay.TipAmount;
                                }
                            }
                        }
                    }
                    // Minutes from the earliest pre-authorization to the last payment, for example
                    // 18:05 to 19:20 gives 75; left unset when either time is missing.
                    if (tstrec.PreAuthTime != nulldatetime && tstrec.LastPaymentTime != nulldatetime)
                    {
                        TimeSpan tableoccupied = tstrec.LastPaymentTime - tstrec.PreAuthTime;
                        tstrec.TableTimeInMinutes = tableoccupied.TotalMinutes;
                    }
                    tablestuffrecs.Add(tstrec);
                }
            }
            //here I want to use the table turn records to generate the records to export to Excel
            TableTurnData ttd = new TableTurnData();
            // Rows go out in ascending pre-authorization time.
            foreach (TableTurnRecord data in tablestuffrecs.OrderBy(o => o.PreAuthTime))
            {
                ttd.TableTurnDataRecords.Add(data);
            }
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel(ttd, "tablturns.xml");
            else
                ttd.ExportToCSV("tableturns", startdate, enddate);
        }
        #endregion
        #region Tips Report
        /// <summary>
        /// Totals tips on approved tip-bearing purchases per area, groups them by area name and
        /// exports them, returning timing statistics.
        /// </summary>
        public static ReportStatistics TipsReport(DateTime startdate, DateTime enddate, DALHelper dal, ReportAction action)
        {
            ReportStatistics rs = new ReportStatistics();

            DateTime stime;
            stime = DateTime.Now;
            rs.ReportName = "Tips";
            // Created fresh on each call, it stands in as the area key for checks with no source
            // location, so their tips gather under UNKNOWN.
            Guid GUIDTotal = Guid.NewGuid();
            Guid LocationId;
            Dictionary<Guid, TipSummaryRecord> tipRecords = new Dictionary<Guid, TipSummaryRecord>();
            List<UserSession> sessions = UserSessions.GetUserSessionsByBusinessDates(startdate, enddate);
            rs.WebServiceTimeSpan = DateTime.Now.Subtract(stime);
            foreach (UserSession userSession in sessions)
            {
                DateTime busdate = Renrotec.Reports.DataAccessor.Configuration.GetBusinessDayByDateTime(userSession.ModifiedDate.DateTime);
                foreach (Check check in UserSessionFilters.GetSalesRefundAndPaidoutChecks(userSession))
                {
                    if (check.AppliedPayments != null)
                    {
                        // The tip-media filter decides which payments count; this loop only adds
                        // their TipAmount.
                        foreach (Payment pay in UserSessionFilters.GetPayments_ApprovedPurchasesForTipMedia(check))
                        {
                            if (check.SourceLocationId == Guid.Empty)
                            {
                                LocationId = GUIDTotal;
                            }
                            else
                            {
                                LocationId = DALCache.GetAreaIdByLocationId(check.SourceLocationId);
                            }
                            // The first payment for an area seeds Tips and fixes the business
                            // date; later payments add their tip.
                            if (!tipRecords.ContainsKey(LocationId))
                            {
                                TipSummaryRecord rec = new TipSummaryRecord(busdate);
                                if (check.SourceLocationId == Guid.Empty)
                                {
                                    rec.Area = "UNKNOWN";
                                }
                                else
                                {
                                    rec.Area = DALCache.GetAreaNameByLocationId(check.SourceLocationId);
                                }
                                rec.Tips = pay.TipAmount;
                                rec.BusinessDate = busdate;
                                tipRecords.Add(LocationId, rec);
                            }
                            else
                            {
                                tipRecords[LocationId].Tips += pay.TipAmount;
                            }
                        }
                    }
                }
            }

            //here I want to use the tip records dictionary by Area to generate the TipRecords to export to Excel
            TipData tsd = new TipData();
            // Groups by area name, so area ids sharing a name are listed together as separate
            // records.
            var query2 = from data in tipRecords.Values
                         group data by data.Area
                             into datagroup
                             select new
                             {
                                 key = datagroup.Key,
                                 elements = datagroup
                             };
            foreach (var areaGroup in query2.OrderBy(o => o.key))
            {
                foreach (TipSummaryRecord data in areaGroup.elements)
                {
                    tsd.Tips.Add(data);
                }
            }
            // Measured from stime, so it includes the session fetch and ends before the output
            // step.
            rs.CalculationTimeSpan = DateTime.Now.Subtract(stime);
            //open the Excel
            if (action == ReportAction.OpenToExcel)
                Excel.OpenWithExcel<TipData>(tsd, "Tips.xml");
            else
                tsd.ExportToCSV("tips", startdate, enddate);
            return rs;
        }
        #endregion

        /// <summary>
        /// Pay period lengths accepted by the pay-period overloads; Payroll turns the type and end
        /// date into the labor records loaded.
        /// </summary>
        public enum PayPeriodType
        {
            TwoWeek = 0,
            Calendar = 1,
            OneWeek = 2
        }

        /// <summary>
        /// Output choice for the reports: any value other than OpenToExcel takes the ExportToCSV
        /// branch.
        /// </summary>
        public enum ReportAction
        {
            OpenToExcel = 0,
            ExportToCSVFile = 1
        }
    }
}
