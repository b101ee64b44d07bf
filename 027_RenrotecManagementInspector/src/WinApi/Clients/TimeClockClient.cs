using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DataExporter.TimeClockService;
using Renrotec.DAL.DTO.TimeClock;
using log4net;

namespace Renrotec.WinApi.Clients
{
    /// <summary>
    /// Time cards from the server's TimeClockService, or from a snapshot file holding a
    /// DataContract-serialized List of TimeCard.
    /// </summary>
    public class TimeClockClient : BaseClient
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private TimeClockServiceClient service;

        public void Connect()
        {
            if (Server == null || DataSource == ClientDataSource.SnapShotFile)
                return;

            service = new TimeClockServiceClient(ServiceBinding(), ServiceAddress("TimeClockService"));
            Log.InfoFormat("Connected to {0}", Server.Url);
        }

        /// <summary>
        /// The time cards of the current pay period.
        /// </summary>
        public List<TimeCard> GetAllTimeCards()
        {
            if (DataSource == ClientDataSource.SnapShotFile)
            {
                using (var stream = File.OpenRead(SnapShotFilePath))
                {
                    return (List<TimeCard>)new DataContractSerializer(typeof(List<TimeCard>)).ReadObject(stream);
                }
            }

            var cards = Call(() => service.GetTimeCardsByPeriodEndDateTime(service.GetCurrentPayPeriodEndDateTime(), false));
            return cards == null ? null : cards.Values.ToList();
        }

        /// <summary>
        /// The time cards of the pay period that ends on the given date, by user id.
        /// </summary>
        public Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDate(DateTime periodEndDate)
        {
            return Call(() => service.GetTimeCardsByPeriodEndDateTime(service.GetPayPeriodEndDateTime(periodEndDate), false));
        }

        public bool PrintTimeCard(Guid userId)
        {
            return Call(() => service.PrintTimeCard(userId, Server.UserId, Server.DeviceId));
        }
    }
}
