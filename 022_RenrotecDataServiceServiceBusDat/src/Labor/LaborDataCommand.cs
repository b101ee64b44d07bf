/*
 * Labor data command holding a string payload for a site, tagged with its kind. Construction
 * stamps SentOn with the current UTC time and sets schema version 1, after the base has assigned a
 * CommandId.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data.Labor
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class LaborDataCommand : Command
    {
        public LaborDataCommand()
        {
            SentOn = DateTime.UtcNow;
            DataSchemaVersion = 1;
        }

        [DataMember]
        public DateTime SentOn { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        /// <summary>
        /// Left unset, this is SendPunchCommand, the enum's zero value.
        /// </summary>
        [DataMember]
        public LaborDataCommandType CommandType { get; set; }

        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public int DataSchemaVersion { get; set; }
    }
}
