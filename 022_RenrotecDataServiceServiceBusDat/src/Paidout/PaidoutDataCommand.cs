/*
 * Paid-out data command carrying a string payload for a site and business date. Construction
 * stamps SentOn with the current UTC time and sets schema version 1. BusinessDate, SiteId and
 * CommandType are left for the sender to set.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data.Paidout
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class PaidoutDataCommand : Command
    {
        public PaidoutDataCommand()
        {
            SentOn = DateTime.UtcNow;
            DataSchemaVersion = 1;
        }

        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public DateTime SentOn { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        /// <summary>
        /// Left unset, this is SendPaidout, value 0.
        /// </summary>
        [DataMember]
        public PaidoutDataCommandType CommandType { get; set; }

        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public int DataSchemaVersion{ get; set; }
    }
}
