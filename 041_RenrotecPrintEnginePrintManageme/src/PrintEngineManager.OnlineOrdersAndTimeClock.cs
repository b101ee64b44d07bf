/*
 * Builds guest receipts for online kiosk orders, returning them as XML data or emailing them as
 * HTML, and prints time-clock punch chits, time cards and meal voucher tickets, and routes
 * closed-check reprints to a receipt printer. The receipt methods find the user session by id,
 * build a GuestReceiptData from a check, the session's order items and its transaction id, and
 * pass it to OrderReceiptOnlineTemplateReceipt. The time-clock and voucher methods first pick a
 * printer: the device's printer when a device id is given and it has one, otherwise the
 * "TimeClock"/"PrinterId" system setting through GetTimeClockPrinter. The punch chit and time card
 * methods turn punches into CyvoFen TimeCard and TimeClockPunch DTOs inside a PrintRequest and
 * hand it to PrintHTMLReport. A missing session, check, printer or generator file is raised as a
 * typed FaultException so service clients get a structured fault.
 */
using System;
using AutoMapper;
using log4net;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Reports;
using Renrotec.PrintEngine.PrintManagement.Data;
using Renrotec.PrintEngine.PrintManagement.ReceiptPrinter;
using Renrotec.Common.Utils;
using Renrotec.SessionManagement;
using CyvoFen.Core.Localization;
using CyvoFen.Reporting.Mapping;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.PrintEngine.PrintManagement
{
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        #region implementation of the methods

        /// <summary>
        /// Print order receipt for online kiosk, the print format is slightly different that the offline one
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="checkId"></param>
        /// <param name="includeSuspenseItems"></param>
        /// <param name="includeBalanceDue"></param>
        /// <returns></returns>
        public string PrintOnlineOrderReceipt(Guid sessionId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue)
        {
            //Get user session
            UserSession session = null;
            // Searches every session returned by GetAllSessions(true) and takes the first one with
            // a matching id, or null when none matches.
            session = SessionManager.CreateInstance().GetAllSessions(true).Where(s => s.SessionId == sessionId).FirstOrDefault();
            if (session == null)
            {
                // Raised as a typed FaultException so the service client receives the
                // RenrotecInvalidSessionException detail and not a generic fault.
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, sessionId)), CommonResource.faultreason_InvalidSession);
            }

            // The device id is taken from the session's site, not from the caller. It becomes the
            // receipt's device and appears in the invalid-check message.
            var deviceId = new DeviceDal().GetDeviceBySiteId(session.SiteId).DeviceId;

            //get check
            Check check = new Check();
            // When checkId is Guid.Empty, this blank check is used as is. It carries only the
            // master check's order type, so the receipt prints with no check number or totals of
            // its own.
            check.OrderType = session.MasterCheck.OrderType;

            // A specific check id replaces the default check with the matching check from the
            // session.
            if (checkId != Guid.Empty)
            {
                check = session.Checks.Where(c => c.CheckId == checkId).FirstOrDefault();
                // If the id is not found, or the found check has an empty id, suspense printing
                // falls back to a placeholder check numbered 9999 so the order items can still be
                // listed. Without suspense items, an invalid-check fault is thrown. The
                // placeholder is a new Check, so it does not receive the master check's order
                // type.
                if (check == null || ObjUtils.IsEmpty(check.CheckId))
                    if (includeSuspenseItems)
                    {
                        check = new Check() { CheckNumber = 9999 };
                    }
                    else
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }

            // The receipt is built with an empty, default-constructed Location.
            Location location = new Location();
            List<OrderItem> itemList = new List<OrderItem>();

            //add suspense items
            if (includeSuspenseItems)
            {
                // Suspense items are the session order's current item list. When the flag is
                // false, the receipt is built with an empty item list.
                itemList.AddRange(session.Order.GetOrderItemList());
            }

            //Build receipt data
            var receiptData = GuestReceiptData.Create(deviceId, session.SiteId, check, location, itemList, true, NO_GUEST_NAME);
            // The session transaction id is stamped onto the receipt data after Create, tying the
            // receipt to the session's transaction.
            receiptData.SessionTransactionId = session.TransactionId;
            // The master check's pickup time is copied only for Delivery orders. For any other
            // order type, PickupTime keeps whatever Create set.
            if (session.MasterCheck.OrderType == OrderType.Delivery)
            {
                receiptData.PickupTime = session.MasterCheck.PickupTime;
            }

            // Generate the XML data for this HTML receipt
            HtmlReceipt _htmlGenerator = new OrderReceiptOnlineTemplateReceipt();
            // Only a FileNotFoundException from the generator is translated, into an
            // InvalidServerConfiguration fault. Any other exception propagates unchanged.
            try
            {
                // Returns the generated XML data string to the caller. Nothing is sent to a
                // printer here.
                return (_htmlGenerator.CreateXmlData(receiptData));
            }
            catch (FileNotFoundException)
            {
                throw new FaultException<RenrotecInvalidServerConfiguration>(new RenrotecInvalidServerConfiguration(CommonResource.config_file), CommonResource.faultreason_MissingFile);
            }
        }

        /// <summary>
        /// Send via e-mail for online kiosk orders, the print format is slightly different that the offline one
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="receipt"></param>
        /// <returns></returns>
        public bool EmailOnlineOrderReceipt(Guid sessionId, Guid deviceId, Receipt receipt)
        {
            //Get user session
            UserSession session = null;
            // Same session lookup as the print path: the first session with a matching id, or
            // null.
            session = SessionManager.CreateInstance().GetAllSessions(true).Where(s => s.SessionId == sessionId).FirstOrDefault();
            if (session == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, sessionId)), CommonResource.faultreason_InvalidSession);
            }

            // Guards the item list before it is copied. A null list is logged and raised as a
            // NullReferenceException with a descriptive message.
            if (session.Order.GetOrderItemList() == null)
            {
                Log.ErrorFormat("Print Engine - User Session has a null order items reference.");
                throw new NullReferenceException("Print Engine - User Session has a null order items reference.");
            }

            List<OrderItem> itemList = new List<OrderItem>();
            // Copies the session's items into a new list, so the receipt data does not hold the
            // session's list itself.
            itemList.AddRange(session.Order.GetOrderItemList());

            Location location = new Location();

            Check check = new Check();
            // Emailed receipts always use the placeholder check number 9999 rather than a real
            // session check.
            check.CheckNumber = 9999;
            check.OrderType = session.MasterCheck.OrderType;
            // Unlike the print path, the pickup time is copied for every order type, not only
            // Delivery.
            check.PickupTime = session.MasterCheck.PickupTime;

            //Build receipt data
            var receiptData = GuestReceiptData.Create(deviceId, session.SiteId, check, location, itemList, true, NO_GUEST_NAME);
            // Same transaction stamping as the print path, applied after Create.
            receiptData.SessionTransactionId = session.TransactionId;

            // Generate the subject and body using the print data, for this HTML mail type
            HtmlReceipt _htmlGenerator = new OrderReceiptOnlineTemplateReceipt();
            string text;
            try
            {
                // Generate produces the full HTML body. The same generator instance is kept so its
                // Subject can be used for the mail.
                text = _htmlGenerator.Generate(receiptData);
            }
            catch (FileNotFoundException)
            {
                throw new FaultException<RenrotecInvalidServerConfiguration>(new RenrotecInvalidServerConfiguration(CommonResource.config_file), CommonResource.faultreason_MissingFile);
            }

            //Check if mail has any addresses
            var addresses = receipt.GetNetMailAddresses();
            // Mail is sent only when the receipt yields at least one address. Each address is
            // logged at debug level first.
            if (addresses.Count > 0)
            {
                foreach (System.Net.Mail.MailAddress e_address_entry in addresses)
                {
                    Log.DebugFormat("e-mail address = " + e_address_entry.Address.ToString());
                }
                // Sends to the addresses fetched again from the receipt. The trailing text tags
                // the mail with the check number, which is always 9999 on this path.
                SendSMTPReport(_htmlGenerator.Subject, text, receipt.GetNetMailAddresses(), true, string.Format("[Check Number = {0}]", receiptData.CheckData.CheckNumber));
                return true;
            }
            else
            {
                // No exception is thrown when there are no addresses. The caller learns that
                // nothing was sent only from the false return value.
                Log.ErrorFormat("no e-mail addresses were available, e-mail was not sent", new Exception("No e-mail addresses available to send mail to"));
                return false;
            }
        }

        /// <summary>
        /// print a punch chit for a timestamp
        /// </summary>
        /// <param name="punch"></param>
        /// <param name="previousPunch"></param>
        /// <param name="periodStartDateTime"></param>
        /// <param name="periodEndDateTime"></param>
        /// <param name="deviceId"></param>
        /// <param name="breakHours"></param>
        /// <returns></returns>
        public bool PrintTimeClockPunchChit(Punch punch, Punch previousPunch, DateTime periodStartDateTime, DateTime periodEndDateTime, Guid? deviceId = null, double breakHours = 0.0)
        {
            // printerId and printer are filled by one of the branches below and then checked
            // together.
            Guid printerId = Guid.Empty;
            Renrotec.DAL.Printer printer = null;

            // A device id lets that device's printer override the time-clock printer. If the
            // device has no printer, the configured time-clock printer is used instead.
            if (deviceId != null)
            {
                var printerObj = GetDevicePrinter(deviceId.Value);
                if (printerObj != null)
                {
                    printerId = printerObj.PrinterId;
                    Log.DebugFormat("Print to {0} override by device printer.", printerId);

                    LocationPrinterDal lpDal = new LocationPrinterDal();
                    printer = lpDal.SelectPrinterById(printerId);
                }
                else
                {
                    // GetTimeClockPrinter throws when the time-clock printer setting is missing,
                    // so this path never reaches the null check with an empty id.
                    printer = GetTimeClockPrinter(out printerId);
                }
            }
            else
            {
                // Without a device id, the configured time-clock printer is the only choice.
                printer = GetTimeClockPrinter(out printerId);

            }

            // The printer is null when the chosen printer id has no matching printer record.
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, "printer is null")), CommonResource.faultreason_MissingLocationPrinter);
            }

            // Defaults to a clock-in chit. The branches below choose the in or out chit and fill
            // in the times and the hours.
            var reportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockPunchClockInChit;
            var punchData = punch;
            DateTime? punchInDateTime = null;
            DateTime? punchOutDateTime = null;
            double punchTotalHours = 0;
            // For a shift punch (no break type), a clock-out pairs with previousPunch as the
            // clock-in, and paid hours are the elapsed time minus breakHours. Example: in 09:00,
            // out 17:30, breakHours 0.5 gives 8.5 - 0.5 = 8.0. A shift clock-in records only its
            // in time, with 0 hours.
            if (punchData.BreakType == BreakType.None)
            {
                if (punchData.PunchType == PunchType.ClockOut)
                {
                    reportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockPunchClockOutChit;
                    punchOutDateTime = punchData.PunchDateTime;
                    punchInDateTime = previousPunch.PunchDateTime;
                    // This dereferences previousPunch, so a shift clock-out requires the matching
                    // clock-in punch.
                    punchTotalHours = (punchOutDateTime.Value.Subtract(punchInDateTime.Value).TotalHours - breakHours);
                }
                else
                {
                    reportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockPunchClockInChit;
                    punchInDateTime = punchData.PunchDateTime;
                }

            }
            else
            {
                // For a break punch, a clock-out marks the start of the break and records only the
                // out time. A clock-in is the return from the break, and previousPunch supplies
                // the time the break began.
                if (punchData.PunchType == PunchType.ClockOut)
                {
                    reportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockPunchClockOutChit;
                    punchOutDateTime = punchData.PunchDateTime;
                }
                else
                {
                    reportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockPunchClockInChit;
                    punchInDateTime = punchData.PunchDateTime;
                    punchOutDateTime = previousPunch.PunchDateTime;
                    // Break length is return time minus leave time. Example: out at 12:00 and back
                    // at 12:30 gives 0.5 hours.
                    punchTotalHours = (punchInDateTime.Value.Subtract(punchOutDateTime.Value).TotalHours);
                }
            }
            // The report covers a single business date, the punch's own, as both start and end
            // date.
            var printRequest = new CyvoFen.Core.DTO.Reporting.PrintRequest()
            {
                ReportType = reportType,
                SiteName = ApplicationSettings.ServerSite.Name,
                ReportStartDate = punchData.PunchBusinessDate,
                ReportEndDate = punchData.PunchBusinessDate
            };

            // Looks up the employee's full name and number for the chit header.
            var serverInfo = GetServerInfo(punch.UserId, Guid.Empty, getFullName: true);
            var timeCard = new CyvoFen.Core.DTO.Printing.TimeCard()
            {
                PeriodStartDate = periodStartDateTime,
                PeriodEndDate = periodEndDateTime,
                UserName = serverInfo.ServerName,
                UserNumber = serverInfo.ServerNumber
            };
            // TimeIn cannot be null, so DateTime.MinValue stands in when only an out time exists
            // (a break clock-out chit).
            var timeCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
            {
                BusinessDate = punchData.PunchBusinessDate,
                TimeIn = punchInDateTime.HasValue ? punchInDateTime.Value : DateTime.MinValue,
                TimeOut = punchOutDateTime,
                DeclaredTip = punchData.DeclaredTip.TipAmount,
                JobName = punchData.PunchType == PunchType.ClockIn ? GetJobNameOrDescription(punchData) : GetJobNameOrDescription(punchData, previousPunch == null ? punchData.JobId : previousPunch.JobId),
                PunchTotalHours = punchTotalHours
            };
            // The card holds exactly one business-date entry with this one punch.
            timeCard.PunchesByBusinessDate.Add(punchData.PunchBusinessDate, new List<CyvoFen.Core.DTO.Printing.TimeClockPunch>() { timeCardPunch });

            printRequest.Data = new List<CyvoFen.Core.DTO.Printing.TimeCard> { timeCard };

            // call common extensions method to print resolved HTML report.
            PrintHTMLReport(printRequest, printerId);

            // Returns true once the report is handed off. Failures surface as exceptions, not as a
            // false value.
            return true;
        }

        /// <summary>
        /// Reads the "TimeClock"/"PrinterId" setting. TryParse leaves printerId as Guid.Empty when
        /// the value is missing or is not a GUID, and that case throws. Otherwise it returns the
        /// printer record, which can still be null, so callers must check it.
        /// </summary>
        private Renrotec.DAL.Printer GetTimeClockPrinter(out Guid printerId)
        {
            Guid.TryParse(Renrotec.Common.Utils.SystemSettings.Instance.GetSettingValue("TimeClock", "PrinterId"), out printerId);

            if (printerId == Guid.Empty)
            {
                Log.DebugFormat("timecard printer not defined.");
                throw new FaultException<RenrotecPrintException>(new RenrotecPrintException(CommonResource.faultreason_timeclock_printer_not_configured), CommonResource.faultreason_timeclock_printer_not_configured);
            }

            LocationPrinterDal lpDal = new LocationPrinterDal();
            return lpDal.SelectPrinterById(printerId);
        }

        /// <summary>
        /// Print a timecard for a time stamp.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="userId"></param>
        /// <param name="periodStartDate"></param>
        /// <param name="periodEndDate"></param>
        /// <param name="dailyPunches"></param>
        /// <returns></returns>
        public bool PrintTimeCard(Guid deviceId, Guid userId, DateTime periodStartDate, DateTime periodEndDate, List<TimeClockDailyPunchContainer> dailyPunches)
        {
            // Logs the punch count, using 0 when dailyPunches is null.
            Log.DebugFormat("PrintTimeCard. deviceId={0}, userId={1}, punch count={2}", deviceId, userId, dailyPunches == null ? 0 : dailyPunches.Count);

            Guid printerId = Guid.Empty;
            // This overload always uses the configured time-clock printer. It has no device
            // override.
            Guid.TryParse(Renrotec.Common.Utils.SystemSettings.Instance.GetSettingValue("TimeClock", "PrinterId"), out printerId);

            if (printerId == Guid.Empty)
            {
                Log.DebugFormat("timecard printer not defined.");
                throw new FaultException<RenrotecPrintException>(new RenrotecPrintException(CommonResource.faultreason_timeclock_printer_not_configured), CommonResource.faultreason_timeclock_printer_not_configured);
            }

            LocationPrinterDal lpDal = new LocationPrinterDal();
            Renrotec.DAL.Printer printer = lpDal.SelectPrinterById(printerId);
            // The setting names a printer id that has no printer record.
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, printerId)), CommonResource.faultreason_MissingLocationPrinter);
            }


            // This overload builds TimeClockPunchData from the daily punch containers. It prints
            // it directly with TimeClockPunchReceipt in TimeCard format, addressed by printer
            // name, instead of using the HTML report path.
            TimeClockPunchData reprintData = TimeClockPunchData.Create(deviceId, userId, periodStartDate, periodEndDate, dailyPunches);

            new TimeClockPunchReceipt(reprintData)
            {
                Format = TimeClockPunchReceipt.ChitFormat.TimeCard,
                PrinterSettings = { PrinterName = printer.Name }
            }.Print();

            return true;
        }

        /// <summary>
        /// Print meal voucher
        /// </summary>
        /// <param name="voucherMessage"></param>
        /// <param name="deviceId"></param>
        public void PrintMealVoucherTicket(string voucherMessage, Guid? deviceId = null)
        {
            // Newlines are replaced with ";" so a multi-line voucher message logs on one line.
            Log.DebugFormat("PrintMealVoucherTicket. {0}", voucherMessage.Replace(Environment.NewLine, ";"));
            Guid printerId = Guid.Empty;
            Renrotec.DAL.Printer printer = null;

            // Same printer resolution as the punch chit: the device's printer first, then the
            // configured time-clock printer.
            if (deviceId != null)
            {
                var printerObj = GetDevicePrinter(deviceId.Value);
                if (printerObj != null)
                {
                    printerId = printerObj.PrinterId;
                    Log.DebugFormat("Print to {0} override by device printer.", printerId);

                    LocationPrinterDal lpDal = new LocationPrinterDal();
                    printer = lpDal.SelectPrinterById(printerId);
                }
                else
                {
                    printer = GetTimeClockPrinter(out printerId);
                }
            }
            else
            {
                printer = GetTimeClockPrinter(out printerId);

            }

            if (printer == null)
            {
                // The fault message includes the printer id that failed to resolve.
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, printerId)), CommonResource.faultreason_MissingLocationPrinter);
            }

            // The printable document is created outside the try so the finally block can dispose
            // it whether printing succeeds or throws.
            var printableObject = new PrintableDocument();
            try
            {
                var report = new MealVoucherTicket(printableObject);
                // Initialize runs before the printer name, site details and data are assigned.
                report.Initialize();
                report.CurrentPrinterName = printer.Name;
                report.SiteName = Renrotec.Common.Utils.ApplicationSettings.ServerSite.Name;
                report.City = Renrotec.Common.Utils.ApplicationSettings.ServerSite.City;
                // The voucher message is passed as the only data item of the request.
                report.ReportData = new CyvoFen.Core.DTO.Reporting.PrintRequest()
                {
                    ReportType = CyvoFen.Core.DTO.Reporting.ReportType.MealVoucherTicket,
                    Data = new List<string>() { voucherMessage },
                    SiteName = report.SiteName
                };

                report.Print();

            }
            catch (Exception ex)
            {
                // Logs the exception, then rethrows with throw, which keeps the original stack
                // trace.
                Log.Error(ex);
                throw;
            }
            finally
            {
                printableObject.Dispose();
                // Forces a full garbage collection after each voucher, once the document has been
                // disposed.
                GC.Collect();
            }
        }

        /// <summary>
        /// print a timecard for a whole pay period
        /// </summary>
        /// <param name="timeCard"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool PrintTimeCard(TimeCard timeCard, Guid? deviceId = null)
        {
            // Same printer resolution as the punch chit: the device's printer first, then the
            // configured time-clock printer.
            Guid printerId = Guid.Empty;
            Renrotec.DAL.Printer printer = null;

            if (deviceId != null)
            {
                var printerObj = GetDevicePrinter(deviceId.Value);
                if (printerObj != null)
                {
                    printerId = printerObj.PrinterId;
                    Log.DebugFormat("Print to {0} override by device printer.", printerId);

                    LocationPrinterDal lpDal = new LocationPrinterDal();
                    printer = lpDal.SelectPrinterById(printerId);
                }
                else
                {
                    printer = GetTimeClockPrinter(out printerId);
                }
            }
            else
            {
                printer = GetTimeClockPrinter(out printerId);

            }

            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, printerId)), CommonResource.faultreason_MissingLocationPrinter);
            }

            // The request spans the whole period of the time card.
            var request = new CyvoFen.Core.DTO.Reporting.PrintRequest()
            {
                ReportType = CyvoFen.Core.DTO.Reporting.ReportType.TimeClockSummary,
                SiteName = ApplicationSettings.ServerSite.Name,
                ReportStartDate = timeCard.PeriodStartDateTime,
                ReportEndDate = timeCard.PeriodEndDateTime
            };

            // Looks up the employee's full name and number for the card header.
            var serverInfo = GetServerInfo(timeCard.UserId, Guid.Empty, getFullName: true);
            var cardData = new CyvoFen.Core.DTO.Printing.TimeCard()
            {
                PeriodStartDate = timeCard.PeriodStartDateTime,
                PeriodEndDate = timeCard.PeriodEndDateTime,
                UserName = serverInfo.ServerName,
                UserNumber = serverInfo.ServerNumber
            };

            // Only clock-in punches produce rows. Each is grouped by the configured business date
            // of its punch time and ordered by time within the group. Each row is then paired with
            // its matching clock-out below.
            foreach (var punchGrouping in timeCard.Punches.Where(p => p.PunchType == PunchType.ClockIn).GroupBy(p => ApplicationSettings.GetConfiguredBusinessDateLegacy(p.PunchDateTime)))
            {
                foreach (var punch in punchGrouping.OrderBy(p => p.PunchDateTime).ToList())
                {
                    // Adjustments to the clock-in and adjustments to the matching clock-out are
                    // kept apart because they are printed differently.
                    var punchAdjustments = new List<PunchAdjustment>();
                    var breakAdjustments = new List<PunchAdjustment>();
                    var timeCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
                    {
                        BusinessDate = punch.PunchBusinessDate,
                        JobName = GetJobNameOrDescription(punch),
                        TimeIn = punch.PunchDateTime,
                        DeclaredTip = punch.DeclaredTip.TipAmount,
                        IsDeleted = punch.Deleted
                    };
                    if (punch.HasAdjustments)
                        punchAdjustments.AddRange(punch.Adjustments.ToArray());

                    Punch timeOutTimestamp = null;
                    // A shift clock-in pairs with the next shift punch. A break-return clock-in
                    // pairs with the earlier break punch that began the break.
                    if (punch.BreakType == BreakType.None)
                        timeOutTimestamp = timeCard.GetNextShiftPunch(punch);
                    else
                        timeOutTimestamp = timeCard.GetPreviousBreakPunch(punch);

                    // A time out and hours are set only when the paired punch is a clock-out.
                    // Otherwise the row shows just the in time.
                    if (timeOutTimestamp != null && timeOutTimestamp.PunchType == PunchType.ClockOut)
                    {
                        timeCardPunch.TimeOut = timeOutTimestamp.PunchDateTime;
                        if (timeOutTimestamp.HasAdjustments)
                            breakAdjustments.AddRange(timeOutTimestamp.Adjustments.ToArray());


                        // Deleted rows keep their in and out times, but get no hours assigned and
                        // no tip added from the out punch.
                        if (!timeCardPunch.IsDeleted)
                        {
                            if (punch.BreakType == BreakType.Break)
                            {
                                // Here the punch is the return from break and timeOutTimestamp is
                                // when the break began, so the difference is positive. For
                                // example, back at 12:30 and out at 12:00 gives 0.5
                                // hours.
                                timeCardPunch.PunchTotalHours = (punch.PunchDateTime.Subtract(timeOutTimestamp.PunchDateTime).TotalHours);
                            }
                            else if (punch.BreakType == BreakType.Meal)
                            {
                                // Returns from a meal break contribute 0 hours.
                                timeCardPunch.PunchTotalHours = 0;
                            }
                            else
                            {
                                // Shift hours are out time minus in time. Example: 09:00 to 17:00
                                // gives 8.0.
                                timeCardPunch.PunchTotalHours = timeOutTimestamp.PunchDateTime.Subtract(punch.PunchDateTime).TotalHours;
                            }
                            // The clock-out's declared tip is added to the row's tip, with a null
                            // tip on the out punch counted as 0.
                            timeCardPunch.DeclaredTip = timeCardPunch.DeclaredTip + (timeOutTimestamp.DeclaredTip == null ? 0.0M : timeOutTimestamp.DeclaredTip.TipAmount);
                        }

                    }

                    // Creates the bucket for the row's business date the first time that date is
                    // seen.
                    if (!cardData.PunchesByBusinessDate.ContainsKey(timeCardPunch.BusinessDate))
                    {
                        cardData.PunchesByBusinessDate.Add(timeCardPunch.BusinessDate, new List<CyvoFen.Core.DTO.Printing.TimeClockPunch>());
                    }

                    cardData.PunchesByBusinessDate[timeCardPunch.BusinessDate].Add(timeCardPunch);

                    // Each clock-in adjustment becomes an extra row flagged IsAdjustment. It shows
                    // the pre-adjustment time as TimeIn and has no TimeOut.
                    foreach (var adj in punchAdjustments)
                    {
                        var adjCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
                        {
                            JobName = timeCardPunch.JobName,
                            IsAdjustment = true,
                            IsDeleted = adj.PunchDeleted,
                            TimeIn = adj.PunchDateTimeBeforeAdjustment,
                            TimeOut = null,
                        };

                        cardData.PunchesByBusinessDate[timeCardPunch.BusinessDate].Add(adjCardPunch);
                    }

                    // Each clock-out adjustment becomes an extra row that shows the pre-adjustment
                    // time as TimeOut, with TimeIn set to DateTime.MinValue.
                    foreach (var adj in breakAdjustments)
                    {
                        var adjCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
                        {
                            JobName = timeCardPunch.JobName,
                            IsAdjustment = true,
                            IsDeleted = adj.PunchDeleted,
                            TimeIn = DateTime.MinValue,
                            TimeOut = adj.PunchDateTimeBeforeAdjustment,
                        };

                        cardData.PunchesByBusinessDate[timeCardPunch.BusinessDate].Add(adjCardPunch);
                    }
                }
            }

            // handle the case where the user went on a break but didn't come back yet.
            var breakAdjustmentsForUnfinished = new List<PunchAdjustment>();
            // Takes the last punch in the stored order of Punches. A break clock-out there has no
            // return clock-in, so the loop above never emitted it. It is added as an out-only row
            // with 0 hours.
            var lastPunch = timeCard.Punches.LastOrDefault();
            if (lastPunch != null && lastPunch.PunchType == PunchType.ClockOut && lastPunch.BreakType != BreakType.None)
            {
                var timeCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
                {
                    BusinessDate = lastPunch.PunchBusinessDate,
                    JobName = GetJobNameOrDescription(lastPunch),
                    TimeOut = lastPunch.PunchDateTime,
                    DeclaredTip = lastPunch.DeclaredTip.TipAmount,
                    IsDeleted = lastPunch.Deleted,
                    TimeIn = DateTime.MinValue,
                    PunchTotalHours = 0.0
                };
                // Adjustments to that unfinished break punch are rendered like clock-out
                // adjustments.
                if (lastPunch.HasAdjustments)
                    breakAdjustmentsForUnfinished.AddRange(lastPunch.Adjustments.ToArray());

                if (!cardData.PunchesByBusinessDate.ContainsKey(timeCardPunch.BusinessDate))
                {
                    cardData.PunchesByBusinessDate.Add(timeCardPunch.BusinessDate, new List<CyvoFen.Core.DTO.Printing.TimeClockPunch>());
                }

                // Appends the unfinished-break row to its business date, after any rows already
                // added for that date.
                cardData.PunchesByBusinessDate[timeCardPunch.BusinessDate].Add(timeCardPunch);

                foreach (var adj in breakAdjustmentsForUnfinished)
                {
                    var adjCardPunch = new CyvoFen.Core.DTO.Printing.TimeClockPunch()
                    {
                        JobName = timeCardPunch.JobName,
                        IsAdjustment = true,
                        IsDeleted = adj.PunchDeleted,
                        TimeIn = DateTime.MinValue,
                        TimeOut = adj.PunchDateTimeBeforeAdjustment,
                    };

                    // Each adjustment row of the unfinished break goes under the same business
                    // date as the break row.
                    cardData.PunchesByBusinessDate[timeCardPunch.BusinessDate].Add(adjCardPunch);
                }
            }

            // The request carries one card covering the employee's whole period.
            request.Data = new List<CyvoFen.Core.DTO.Printing.TimeCard> { cardData };

            // call common extensions method to print resolved HTML report.
            _instance.PrintHTMLReport(request, printerId);

            // Returns true once the report is handed off. Failures surface as exceptions.
            return true;
        }

        /// <summary>
        /// Print a closed receipt using the mobile payment report.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="deviceId"></param>
        /// <param name="closedCheck"></param>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public bool ReprintClosedCheckReceipt(UserSession session, Guid deviceId, Check closedCheck, Guid languageId)
        {
            // Passes a null location so the shared method resolves the printer from the session.
            // Errors are logged and rethrown unchanged.
            try
            {
                return ReprintClosedCheckReceiptShared(closedCheck, null, session, deviceId, languageId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Print a closed receipt using the mobile payment report.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="closedCheck"></param>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public bool ReprintClosedCheckReceipt(UserSession session, Guid deviceId, Guid locationId, Check closedCheck, Guid languageId)
        {
            // Passes an explicit location, which takes precedence over the session's location.
            try
            {
                return ReprintClosedCheckReceiptShared(closedCheck, locationId, session, deviceId, languageId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Chooses the receipt printer from the given location, or else from the session's
        /// location. When both are null, receiptPrinter stays null and is passed on as null.
        /// </summary>
        private bool ReprintClosedCheckReceiptShared(Check closedCheck, Guid? locationId, UserSession session, Guid deviceId, Guid languageId)
        {
            var receiptPrinter = default(LocationPrinter);

            //prefer to get printer info from location, not session.
            if (locationId != null)
                receiptPrinter = GetPrinter(locationId.Value, deviceId);
            else if (session != null)
                receiptPrinter = GetPrinter(session.LocationId, deviceId);

            // Delegates the actual reprint to the overload that takes the resolved printer.
            return ReprintClosedCheckReceiptShared(closedCheck, session, receiptPrinter, languageId);
        }

        /// <summary>
        /// Returns the ids of payments whose status is FullyAuthorized, in input order. Null or
        /// empty input gives an empty list, never null.
        /// </summary>
        private List<Guid> GetPrintablePayments(IEnumerable<Payment> payments)
        {
            var paymentIds = new List<Guid>();

            if (payments != null && payments.Any())
            {
                foreach (var payment in payments.Where(p => p.PaymentStatus == AuthorizationStatus.FullyAuthorized))
                {
                    paymentIds.Add(payment.PaymentId);
                }
            }

            return paymentIds;
        }
        #endregion  //implementation of the methods
    }
}
