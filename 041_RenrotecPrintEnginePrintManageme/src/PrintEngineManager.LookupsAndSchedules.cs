/*
 * Resolves the lookups that printing needs, builds receipts, and sends time-clock reports. The
 * lookups cover server names and numbers from the cached users, printers for a device or location,
 * system settings, and localized receipt labels. Receipt builders turn a session check or order
 * into a printable check and attach it to an HTML receipt whose printable document comes from the
 * Unity container. Each time-clock report first gets the printer from the TimeClock settings
 * through ValidatTimeClockPrinter, which throws a fault when that printer is missing. It then
 * builds a report request and hands it to PrintHTMLReport on _instance. Label lookups read the
 * CacheManager caches and fall back to the default text passed in.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Xml.Serialization;
using log4net;
using Unity;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.Localization;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.PrintManagement.Data;
using Check = Renrotec.DAL.DTO.Payments.Check;
using ConfigurationManager = Renrotec.ConfigurationManagement.ConfigurationManager;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using Printer = Renrotec.DAL.DTO.Configuration.Printer;
using MELVAVELCheck = CyvoFen.Core.DTO.Data.Check;
using MELVAVELPrintRequest = CyvoFen.Core.DTO.Reporting.PrintRequest;

#endregion

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// Contains all printing processes for the Print Engine
    /// </summary>
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        #region private fields and constants

        private static readonly object _instanceLock = new object();
        /// <summary>
        /// Reference to the Logging Objects
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Fetched by name rather than by declaring type, so log4net configuration can route print
        /// output apart from the class logger.
        /// </summary>
        private static readonly ILog PrintingLog = LogManager.GetLogger("PrintingLogger");


        /// <summary>
        /// Builds the serving options to print, with localized names and optional prices
        /// </summary>
        /// <param name="orderItemServingOptions"></param>
        /// <param name="servingOptionLocalizations"></param>
        /// <param name="servingOptions"></param>
        /// <returns></returns>
        private List<OrderItemServingOption> ComposeServingOptions(List<OrderItemServingOption> orderItemServingOptions,
           List<ServingOptionLocalization> servingOptionLocalizations, List<Renrotec.DAL.ServingOption> servingOptions)
        {
            List<OrderItemServingOption> completedOrderItemServingOption = new List<OrderItemServingOption>();
            foreach (var oiso in orderItemServingOptions)
            {
                // && binds tighter than ||, so an option is kept in two cases: it is free and
                // expanded format is on, or it is priced and priced components are enabled. A
                // negative price matches neither and is dropped.
                if (ServerSystemSetting.PrintChecksInExpandedFormat && oiso.Price == 0 ||
                     ServerSystemSetting.PrintPricedComponentsAndServingOptions && oiso.Price > 0)
                {
                    string servingOptionName = "";
                    var servingOption = servingOptions.Find(o => o.ServingOptionId == oiso.ServingOptionId);

                    if (servingOptionLocalizations.Any())
                    {
                        // Takes the first localization for this serving option id; any later
                        // duplicates are ignored.
                        var sol = servingOptionLocalizations.Where(i => i.ServingoptionId == oiso.ServingOptionId).FirstOrDefault();

                        // A null concatenated with an empty string gives an empty string, so a
                        // missing localization leaves the name empty.
                        servingOptionName = (sol + "") != "" ? sol.Name : "";
                    }

                    // Currency format uses the current culture and starts with a space, ready to
                    // be appended to the name.
                    var pricedOptionAmount = oiso.Price > 0 ? String.Format(" {0:C}", oiso.Price) : String.Empty;
                    // The amount is appended only when PrintPricedOption equals Hide; any other
                    // value leaves the name without a price.
                    var pricedOptionAmountString = ServerSystemSetting.PrintPricedOption == PrintOptionEditPriceEnum.Hide ? pricedOptionAmount : String.Empty;
                    // Prefers the localized name and falls back to the catalogue name. If the
                    // option is not in the catalogue, the name is empty even when a localization
                    // exists. Example: localized "Extra sauce", price 1.5, Hide setting, en-US
                    // culture gives "Extra sauce $1.50".
                    var servingOptionNameDisplay = (servingOption != null) ? servingOptionName != "" ? servingOptionName : servingOption.Name : String.Empty;
                    servingOptionNameDisplay = servingOptionNameDisplay + pricedOptionAmountString;

                    // Only Name and Price carry over; other fields of the input option are not
                    // copied.
                    completedOrderItemServingOption.Add(new OrderItemServingOption { Name = servingOptionNameDisplay, Price = oiso.Price });

                }

            }
            return completedOrderItemServingOption;
        }

        /// <summary>
        /// Serializes the receipt data to UTF-16 XML in memory, then decodes it back to a string
        /// and strips characters the printer path should not receive.
        /// </summary>
        private string GetXMlFromPrintInfo(GuestReceiptData data)
        {
            try
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(ms, System.Text.Encoding.Unicode))
                    {
                        var serializer = new XmlSerializer(typeof(GuestReceiptData));
                        serializer.Serialize(tw, data);

                        var count = (int)ms.Length;
                        var byteArray = new byte[count];
                        ms.Seek(0, System.IO.SeekOrigin.Begin);
                        ms.Read(byteArray, 0, count);

                        // The UTF-16 writer puts a byte-order mark at the stream start, and
                        // GetString decodes it as U+FEFF. CleanUpCharacters removes it because it
                        // lies above 0xFC.
                        UnicodeEncoding utf = new UnicodeEncoding();

                        return CleanUpCharacters(utf.GetString(byteArray).Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Rethrows after logging so the caller sees the original exception and stack
                // trace.
                throw;
            }
        }
        /// <summary>
        /// Returns null for null input; otherwise a filtered copy of the string.
        /// </summary>
        private string CleanUpCharacters(string inString)
        {
            if (inString == null)
            {
                return null;
            }
            StringBuilder newString = new StringBuilder();
            char ch;
            // Example: 'é' (0xE9) is kept, while 'ā' (0x101) and U+FEFF are dropped, so any text
            // outside Latin-1 is lost.
            for (int i = 0; i < inString.Length; i++)
            {
                ch = inString[i];
                // keep only characters between 0x20 and 0xFC, dropping all control characters
                // except tabs and new lines
                if ((ch < 0xFD && ch > 0x1F)
                    || ch == '\t' || ch == '\n' || ch == '\r')
                {
                    newString.Append(ch);
                }
            }
            return newString.ToString();
        }
        /// <summary>
        /// Turns a comma-separated list of decimal character codes into the matching characters.
        /// Example: "65, 66" loses its spaces, splits into "65" and "66", and yields "AB".
        /// </summary>
        private string FormatEscapeSequence(string s)
        {
            string outputString = string.Empty;
            s = s.Replace(" ", ""); //get rid off white spaces
            // An empty or non-numeric entry makes Convert.ToInt32 throw, so the setting must be a
            // clean list of integers.
            foreach (string str in s.Split(new[] { ',' })) //get ascii equivalent of each one and concatenate
            {
                outputString += (char)Convert.ToInt32(str);
            }
            return outputString;
        }

        /// <summary>
        /// Returns an empty ServerInfo for Guid.Empty or for a user not found in the cache. The
        /// system user gets the localized guest labels instead of a cache lookup.
        /// </summary>
        private ServerInfo GetServerInfo(Guid userId, Guid languageId, bool getFullName = false)
        {
            ServerInfo serverInfo = new ServerInfo();

            if (userId != Guid.Empty)
            {
                if (userId == SystemSettings.RenrotecSystemUserId)
                {
                    serverInfo.ServerName = ToLocalization("GUEST", GeneralResource.GUEST, languageId);
                    serverInfo.ServerNumber = ToLocalization("DEFAULT_GUEST_ID", GeneralResource.DEFAULT_GUEST_ID, languageId).ToString();
                }
                else
                {
                    var user = CacheManager.Instance.Users.FirstOrDefault(u => u.UserId == userId);
                    if (user != null)
                    {
                        if (!String.IsNullOrEmpty(user.FullName))
                        {
                            // By default only the first word of the full name is kept. Example:
                            // "Ana Maria Lopez" gives "Ana"; with getFullName it stays whole.
                            serverInfo.ServerName = getFullName ? user.FullName : user.FullName.Split(' ')[0];
                        }
                        else
                        {
                            serverInfo.ServerName = ToLocalization(UNKNOWN, GeneralResource.UNKNOWN, languageId);
                        }
                        serverInfo.ServerNumber = user.ExternalCode.ToString();
                    }
                }
            }



            return serverInfo;
        }

        /// <summary>
        /// A check not in the session yields an empty ServerInfo rather than an error.
        /// </summary>
        private ServerInfo GetServerInfoByCheckId(UserSession us, Guid checkId)
        {
            Check check = null;
            check = us.Checks.Where(ck => ck.CheckId == checkId).FirstOrDefault();
            ServerInfo si = new ServerInfo();

            if (check != null)
            {
                // Guid.Empty as the language makes every label fall back to the default resource
                // text.
                si = GetServerInfo(check.ServerId, Guid.Empty);

                if (!String.IsNullOrEmpty(si.ServerName))
                {
                    // Also cuts the guest and unknown labels to their first word, which
                    // GetServerInfo leaves whole.
                    si.ServerName = si.ServerName.Split(' ')[0];
                }

            }
            return si;
        }

        /// <summary>
        /// Returns null, not an empty list, when the session has no owners. Otherwise it returns
        /// one entry per owner in order, with duplicates repeated.
        /// </summary>
        private List<ServerInfo> GetServersByUserSession(UserSession us)
        {
            List<ServerInfo> servers = null;
            if (us.Owners != null)
            {
                servers = new List<ServerInfo>();
                foreach (var userId in us.Owners)
                {
                    servers.Add(GetServerInfo(userId, Guid.Empty));
                }



            }
            return servers;
        }





        /// <summary>
        /// Determines the printer for the specified device id
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private LocationPrinter GetPrinter(Guid locationId, Guid deviceId)
        {
            // This is the Renrotec ConfigurationManager (aliased in the imports), not
            // System.Configuration's.
            var configManager = new ConfigurationManager();

            var location = CacheManager.Instance.Locations.FirstOrDefault(loc => loc.LocationId == locationId);
            Printer printer = configManager.GetDevicePrinter(deviceId);

            if (printer == null)
            {
                printer = configManager.GetPrimaryPrinterForLocation(locationId);

                if (printer == null)
                {
                    // The device is loaded only to put its name into the error message.
                    var device = configManager.GetDeviceConfigurationByDeviceId(deviceId);
                    throw new ConfigurationErrorsException(string.Format("Configuration Error: Could not find printer for Deivce:{0}", device.Name));
                }
            }

            return new LocationPrinter { Location = location, Printer = printer };
        }

        private Location GetLocation(Guid locationId)
        {
            return new ConfigurationManager().GetLocationById(locationId);
        }

        private Printer GetDevicePrinter(Guid deviceId)
        {
            return new ConfigurationManager().GetDevicePrinter(deviceId);
        }

        /// <summary>
        /// Returns defaultValue when the setting is absent or its value is null or empty. Example:
        /// a setting stored with "" still yields the default.
        /// </summary>
        private string GetSystemSettingValue(string subsystem, string name, string defaultValue = "")
        {
            var value = defaultValue;

            Setting setting = SystemSettings.Instance.GetSetting(subsystem, name);

            if (setting != null && !string.IsNullOrEmpty(setting.Value))
            {
                value = setting.Value;
            }

            return value;
        }

        /// <summary>
        /// First throws InvalidOperationException when checkId is not among the session's checks,
        /// so callers must pass a check that belongs to the session.
        /// </summary>
        private IReceipt GetCheckReceipt(ReceiptType receiptType, UserSession userSession, Guid checkId, GuestReceiptPrintOptions printOptions)
        {
            CyvoFen.Core.DTO.Data.Check nsCheck = null;

            var check = userSession.Checks.First(c => c.CheckId == checkId);
            // Changes the caller's printOptions: the print payment becomes the first applied
            // payment, or Guid.Empty when the check has no payments.
            printOptions.PrintPaymentId = check.AppliedPayments.Select(p => p.PaymentId).FirstOrDefault();

#pragma warning disable 618
            // Warning 618 (use of an obsolete member) is suppressed around this call. Result
            // blocks the thread until the conversion task finishes.
            nsCheck = ConvertToPrintCheck(userSession, check, printOptions, printOptions.PrintGuestAddressOnReceipt, false).Result;
#pragma warning restore 618


            IReceipt r = HTMLReceiptFactory.Create(receiptType, UnityConfiguration.Container.Resolve<IPrintableDocument>());

            // Defaults are applied to the receipt before the converted check is attached.
            SetHTMLReceiptDefaults(r);

            r.Check = nsCheck;

            return r;

        }

        /// <summary>
        /// Same pipeline as GetCheckReceipt, but the printable check is built from the session's
        /// order instead of a chosen check.
        /// </summary>
        private IReceipt GetOrderReceipt(ReceiptType receiptType, UserSession userSession, GuestReceiptPrintOptions printOptions)
        {


#pragma warning disable 618
            MELVAVELCheck melvavelOrder = ConvertOrderToPrintCheck(userSession, printOptions, printOptions.PrintGuestAddressOnReceipt, false);
#pragma warning restore 618
            IReceipt r = HTMLReceiptFactory.Create(receiptType, UnityConfiguration.Container.Resolve<IPrintableDocument>());

            SetHTMLReceiptDefaults(r);


            r.Check = melvavelOrder;
            return r;

        }


        #endregion

        #region IPrintEngineManager Members


        /// <summary>
        /// Falls back to the UNKNOWN label when no job record has this id.
        /// </summary>
        public string GetJobNameById(Guid jobId)
        {
            var jobName = UNKNOWN;
            var job = new JobDal().SelectRecordById(jobId);

            if (job != null)
            {
                jobName = job.Name;
            }
            return jobName;
        }

        /// <summary>
        /// Reserved breaks are named after a job; other breaks use the label from the break
        /// settings. For an unpaid break end the job comes from previousJobId, which defaults to
        /// Guid.Empty, instead of the punch's own job.
        /// </summary>
        private string GetJobNameOrDescription(Punch punch, Guid previousJobId = new Guid())
        {
            if (punch.BreakType == Renrotec.DAL.DTO.TimeClock.BreakType.RenrotecReserved)
            {
                return Instance.GetJobNameById(punch.PunchType == PunchType.UnpaidBreakEnd ? previousJobId : punch.JobId);
            }
            return _breakSettings.GetBreakLabel(punch.BreakId);

        }

        #endregion
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                Log.Debug("Disposing");
                _publishedMessages.OnCompleted();
            }
        }

        private string ToLocalization(string AppId, string _default, Guid languageId)
        {
            var localized = _default;
            // A Guid always formats to a non-empty string, so the lookup runs for every language
            // id, including Guid.Empty. The default is kept when no cached label matches both
            // language and AppId.
            if ((languageId + "") != "" || languageId != Guid.Empty)
            {

                var localizations = CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == AppId).FirstOrDefault();
                if ((localizations + "") != "")
                {
                    localized = localizations.Localization;
                }
            }
            return localized;
        }

        /// <summary>
        /// Validates the printer before building anything, so a missing printer setting throws
        /// before any work. Returns true whenever no exception is raised.
        /// </summary>
        public bool PrintBreakNotifications(List<BreakStatus> breakNotifications, DateTime? startDate, DateTime? endDate)
        {
            var printerId = ValidatTimeClockPrinter();

            var request = new MELVAVELPrintRequest
            {
                ReportType = ReportType.BreakNotications,
                SiteName = ApplicationSettings.ServerSite.Name,
                ReportStartDate = startDate ?? DateTime.Now.AddDays(-2),
                ReportEndDate = endDate ?? DateTime.Now
            };

            var usersBreakNotifs = new List<UserBreakNotifications>();
            foreach (var breakStatus in breakNotifications)
            {
                // Break reports show the user's full name, not the first word.
                var server = GetServerInfo(breakStatus.UserId, Guid.Empty, true);
                var userBreakNofif = new UserBreakNotifications { UserName = server.ServerName, UserNumber = server.ServerNumber };
                foreach (var userBreak in breakStatus.UserBreaks)
                {
                    var breakNotifsList = new List<CyvoFen.Core.DTO.Printing.BreakNotification>();
                    foreach (var bn in userBreak.BreakNotifications)
                    {
                        var breakNotif = new CyvoFen.Core.DTO.Printing.BreakNotification
                        {
                            BusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(bn.TimeStamp),
                            BreakType = (int)userBreak.BreakType,
                            BreakLabel = userBreak.BreakLabel,
                            NotificationDateTime = bn.Schedule,
                            NotificationType = bn.NotificationType.ToString("G"),
                            AcknowledgedBy = bn.AcknowledgedByManager != Guid.Empty ?
                                CacheManager.Instance.Users.Where(u => u.UserId == bn.AcknowledgedByManager).Select(u => u.FullName).FirstOrDefault() : "NA"
                        };
                        breakNotifsList.Add(breakNotif);
                    }

                    // Groups one break's notifications by business date and merges them into the
                    // user's dictionary. Example: two breaks with notifications on the same
                    // business date end up in one list under that date.
                    foreach (var breakNotifsGroup in breakNotifsList.GroupBy(b => b.BusinessDate).Select(g => g))
                    {
                        if (userBreakNofif.BreakNotifsByBusinessDate.ContainsKey(breakNotifsGroup.Key))
                        {
                            userBreakNofif.BreakNotifsByBusinessDate[breakNotifsGroup.Key].AddRange(breakNotifsGroup.ToList());
                        }
                        else
                        {
                            userBreakNofif.BreakNotifsByBusinessDate.Add(breakNotifsGroup.Key, breakNotifsGroup.ToList());
                        }
                    }
                }
                usersBreakNotifs.Add(userBreakNofif);
            }

            request.Data = usersBreakNotifs;
            _instance.PrintHTMLReport(request, printerId);
            return true;
        }

        /// <summary>
        /// Builds the same per-user, per-business-date structure as PrintBreakNotifications but
        /// returns it instead of printing, and needs no printer.
        /// </summary>
        public List<UserBreakNotifications> GetUserBreakNotifications(List<BreakStatus> breakNotifications, DateTime? startDate, DateTime? endDate)
        {
            var result = new List<UserBreakNotifications>();
            foreach (var breakStatus in breakNotifications)
            {
                var server = GetServerInfo(breakStatus.UserId, Guid.Empty, true);
                var userBreakNofif = new UserBreakNotifications { UserName = server.ServerName, UserNumber = server.ServerNumber };
                foreach (var userBreak in breakStatus.UserBreaks)
                {
                    var breakNotifsList = new List<CyvoFen.Core.DTO.Printing.BreakNotification>();
                    foreach (var bn in userBreak.BreakNotifications)
                    {
                        var breakNotif = new CyvoFen.Core.DTO.Printing.BreakNotification
                        {
                            BusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(bn.TimeStamp),
                            BreakType = (int)userBreak.BreakType,
                            NotificationDateTime = bn.Schedule,
                            NotificationType = bn.NotificationType.ToString("G"),
                            BreakLabel = userBreak.BreakLabel,
                            AcknowledgedBy = bn.AcknowledgedByManager != Guid.Empty ?
                                CacheManager.Instance.Users.Where(u => u.UserId == bn.AcknowledgedByManager).Select(u => u.FullName).FirstOrDefault() : "NA"
                        };
                        breakNotifsList.Add(breakNotif);
                    }

                    foreach (var breakNotifsGroup in breakNotifsList.GroupBy(b => b.BusinessDate).Select(g => g))
                    {
                        if (userBreakNofif.BreakNotifsByBusinessDate.ContainsKey(breakNotifsGroup.Key))
                        {
                            userBreakNofif.BreakNotifsByBusinessDate[breakNotifsGroup.Key].AddRange(breakNotifsGroup.ToList());
                        }
                        else
                        {
                            userBreakNofif.BreakNotifsByBusinessDate.Add(breakNotifsGroup.Key, breakNotifsGroup.ToList());
                        }
                    }

                }
                result.Add(userBreakNofif);
            }

            return result;
        }

        /// <summary>
        /// Reads the language from the receipt check's print options, so htmlReceipt.Check and its
        /// PrintOptions must be set. Guid.Empty keeps the default text.
        /// </summary>
        protected string ToLocalization(IReceipt htmlReceipt, string AppId, string _default)
        {
            var localized = _default;
            if (htmlReceipt.Check.PrintOptions.LanguageId + "" != "")
            {
                var terminalId = htmlReceipt.Check.PrintOptions.LanguageId;

                if (terminalId != Guid.Empty)
                {
                    var localizations = CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == htmlReceipt.Check.PrintOptions.LanguageId && r.AppId == AppId).FirstOrDefault();
                    if (localizations + "" != "")
                    {
                        localized = localizations.Localization;
                    }
                }
            }
            return localized;


        }
        #region SchedulePrinting
        public bool PrintUserScheduleByPayPeriod(List<ShiftSchedule> shiftSchedules, DateTime periodEndDateTime)
        {
            var printerId = ValidatTimeClockPrinter();

            // The period end comes from the site's pay period rules. The start lies 7 days earlier
            // for one-week pay periods and 14 days earlier otherwise.
            var payPeriodEndDateTime = ApplicationSettings.GetPayPeriodEndDateTime(periodEndDateTime);
            var payPeriodStartDateTime = (ApplicationSettings.ServerSite.OneWeekPayPeriod) ? payPeriodEndDateTime.AddDays(-7) : payPeriodEndDateTime.AddDays(-14);

            var request = new MELVAVELPrintRequest
            {
                ReportType = ReportType.ScheduleReportByPayPeriod,
                SiteName = ApplicationSettings.ServerSite.Name,
                ReportStartDate = payPeriodStartDateTime,
                ReportEndDate = payPeriodEndDateTime
            };

            var userSchedules = new List<UserShiftSchedule>();
            // Shifts are grouped by user name, so two users with the same name share one schedule.
            // Groups keep the order of first appearance, and shifts keep their input order.
            var shiftsByUserName = shiftSchedules.GroupBy(ss => ss.UserName);

            foreach (var shiftsByUser in shiftsByUserName)
            {
                var userSchedule = new UserShiftSchedule { UserName = shiftsByUser.Key };

                foreach (var shift in shiftsByUser)
                {
                    var shiftSchedule = new CyvoFen.Core.DTO.Reporting.Labor.ShiftSchedule
                    {
                        JobName = shift.JobName,
                        ShiftDate = shift.ShiftDate,
                        StartDateTime = shift.StartDateTime,
                        EndDateTime = shift.EndDateTime
                    };
                    userSchedule.ShiftSchedules.Add(shiftSchedule);
                }
                userSchedules.Add(userSchedule);
            }



            request.Data = userSchedules;
            _instance.PrintHTMLReport(request, printerId);
            return true;
        }

        /// <summary>
        /// TryParse leaves Guid.Empty when the setting is missing, blank or malformed, so all three
        /// cases raise the not-configured fault.
        /// </summary>
        private Guid ValidatTimeClockPrinter(Guid deviceId = default(Guid))
        {
            /*Getting the printer set up in the printerId setting of the TimeClock Subsystem*/
            Guid printerId;
            Guid.TryParse(SystemSettings.Instance.GetSettingValue("TimeClock", "PrinterId"), out printerId);


            if (printerId == Guid.Empty)
            {
                Log.DebugFormat("timecard printer not defined.");
                /*Printer was not defined I'll throw an exception*/

                throw new FaultException<RenrotecPrintException>(new RenrotecPrintException(CommonResource.faultreason_timeclock_printer_not_configured), CommonResource.faultreason_timeclock_printer_not_configured);
            }

            // A parsable id must also match a stored printer. A separate fault type lets callers
            // tell "not configured" apart from "not found".
            var printer = new LocationPrinterDal().SelectPrinterById(printerId);

            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(CommonResource.faultreason_timeclock_printer_not_found), CommonResource.faultreason_timeclock_printer_not_found);
            }

            return printerId;
        }
        #endregion SchedulePrinting

        /// <summary>
        /// The acknowledgements go into the request unchanged; unlike the other reports, no date
        /// range is set.
        /// </summary>
        public bool PrintAdjustmentExceptions(List<AdjustmentAcknowledgementHeaderResponse> adjustmentAcknowledgementsHeaderResponse)
        {
            var printerId = ValidatTimeClockPrinter();
            var request = new MELVAVELPrintRequest
            {
                ReportType = ReportType.AdjustmentAcknowledgements,
                SiteName = ApplicationSettings.ServerSite.Name,
                Data = adjustmentAcknowledgementsHeaderResponse
            };

            _instance.PrintHTMLReport(request, printerId);
            return true;
        }

        #region Nested type: LocationPrinter

        /// <summary>
        /// helper type
        /// </summary>
        private struct LocationPrinter
        {
            public Location Location { get; set; }
            public Printer Printer { get; set; }
        }

        #endregion
    }
}
