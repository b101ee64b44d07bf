/*
 * Holds one integer auto log-off setting for each named service mode, seven in all, each
 * serialized as a data member; the class applies no range or unit to any of the values.
 */
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class AutoLogOff
    {
        [DataMember]
        public int BarService { get; set; }

        [DataMember]
        public int CounterService { get; set; }

        [DataMember]
        public int DriveThru { get; set; }

        [DataMember]
        public int GuestFacing { get; set; }

        [DataMember]
        public int Kiosk { get; set; }

        [DataMember]
        public int TableService { get; set; }

        [DataMember]
        public int Unspecified { get; set; }
    }
}
