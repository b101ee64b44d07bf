/*
 * Base for event messages, carrying an integer Version that stays 0 unless set.
 */
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class Event : IMessage
    {
        [DataMember]
        public int Version { get; set; }
    }
}
