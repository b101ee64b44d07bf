/*
 * Base for the command messages: each new instance gets a random CommandId before any derived
 * constructor body runs.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class Command : IMessage
    {
        public Command()
        {
            CommandId = Guid.NewGuid();
        }

        [DataMember]
        public Guid CommandId { get; set; }
    }
}
