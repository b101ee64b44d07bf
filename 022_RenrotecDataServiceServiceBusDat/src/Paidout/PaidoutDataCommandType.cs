/*
 * Single paid-out command kind; PaidOut is an alias sharing SendPaidout's value 0.
 */
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data.Paidout
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public enum PaidoutDataCommandType
    {
        [EnumMember]
        SendPaidout,

        PaidOut = SendPaidout
    }
}
