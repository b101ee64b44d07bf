using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using System;
using System.Collections.Generic;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A container of data related to printing a time card (punches per day)
    /// </summary>
    public class TimeClockPunchData : ReceiptData
    {
        /// <summary>
        /// Logger is keyed to this type through reflection on the declaring type.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets or sets the period start date.
        /// </summary>
        /// <value>
        /// The period start date.
        /// </value>
        public DateTime PeriodStartDate { get; set; }
        /// <summary>
        /// Gets or sets the period end date.
        /// </summary>
        /// <value>
        /// The period end date.
        /// </value>
        public DateTime PeriodEndDate { get; set; }

        /// <summary>
        /// The time clock daily punches.
        /// </summary>
        public List<TimeClockDailyPunchContainer> TimeClockDailyPunches = new List<TimeClockDailyPunchContainer>();

        /// <summary>
        /// Creates the specified device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="periodStartDate">The period start date.</param>
        /// <param name="periodEndDate">The period end date.</param>
        /// <param name="punches">The punches.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">deviceId
        /// or
        /// userId</exception>
        public static TimeClockPunchData Create(Guid deviceId, Guid userId, DateTime periodStartDate, DateTime periodEndDate, List<TimeClockDailyPunchContainer> punches)
        {
            // Guid.Empty is rejected as if it were null, since a Guid parameter cannot be null
            // itself.
            if (deviceId == Guid.Empty) throw new ArgumentNullException("deviceId");
            if (userId == Guid.Empty) throw new ArgumentNullException("userId");

            // Period dates are cut to midnight, so a range from 5:30 PM to 2:00 AM covers whole
            // days.
            return new TimeClockPunchData()
            {
                PeriodStartDate = periodStartDate.Date,
                PeriodEndDate = periodEndDate.Date,
                TimeClockDailyPunches = punches,
                ReceiptFooter = GetReceiptText("TimeClockPunchFooter"),
                PrintTime = DateTime.Now,
                Servers = new List<ServerInfo>() { RetrieveServerInfo(userId) },
                Restaurant = RestaurantInfo.LoadFromSettings()
            };
        }

        /// <summary>
        /// Reads an override from the "Receipt" settings group by name.
        /// </summary>
        private static String GetReceiptText(String name)
        {
            // A missing or empty setting prints a single dot rather than nothing, so the footer
            // line is never blank.
            const String NO_RECEIPT_TEXT = ".";
            String retVal = NO_RECEIPT_TEXT;

            // Determine if we have an Override
            Setting footer = SystemSettings.Instance.GetSetting("Receipt", name);
            if (footer != null && !String.IsNullOrEmpty(footer.Value)) retVal = footer.Value;

            return retVal;
        }

        private static ServerInfo RetrieveServerInfo(Guid userId)
        {
            ServerInfo serverInfoBlock = new ServerInfo();

            // Check the current user first
            if (userId != Guid.Empty)
            {
                UserDal dal = new UserDal();
                var currentUser = dal.SelectRecordById(userId);
                if (currentUser != null)
                {
                    serverInfoBlock.ServerName = currentUser.FullName;
                    // A user without an external code prints server number "0".
                    serverInfoBlock.ServerNumber = (currentUser.ExternalCode ?? default(int)).ToString();
                }
            }

            // An unknown user still yields a ServerInfo, with null name and number.
            return serverInfoBlock;
        }
    }
}
