/*
 * Carries one cashout payload for a site and user on a business date as a serializable command.
 * The parameterless constructor chains to the full one with the minimum date, an empty string and
 * empty Guids, so every instance gets a fresh CommandId and schema version 1.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data.Cashout
{
    [DataContract(Namespace = "http://www.vendor.example/2014/07/Renrotec.DataService")]
    public class CashoutDataCommand : Command
    {	
        public CashoutDataCommand() 
            : this(DateTime.MinValue, String.Empty, Guid.Empty, Guid.Empty)
        { }

        public CashoutDataCommand(DateTime businessDate, string data, Guid siteId, Guid userId)
        {
            CommandId = Guid.NewGuid();
            BusinessDate = businessDate;
            Data = data;
            // The version is fixed at 1 only for new instances; the serializer skips constructors,
            // so a received message keeps the value it was sent with.
            DataSchemaVersion = 1;
            SiteId = siteId;
            UserId = userId;
        }

        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public int DataSchemaVersion { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
