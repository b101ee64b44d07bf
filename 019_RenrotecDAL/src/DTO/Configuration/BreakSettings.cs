using System.Runtime.Serialization;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class BreakSettings
    {
        [DataMember]
        public int BreakId { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public string BreakLabel { get; set; }

        [DataMember]
        public bool IsPaidBreak { get; set; }

        /// <summary>
        /// Derived from IsPaidBreak. The serializer needs a setter; this one is empty, so a received
        /// value is dropped and IsPaidBreak decides.
        /// </summary>
        [DataMember]
        public BreakType BreakType
        {
            get
            {
                return IsPaidBreak ? BreakType.PaidBreak : BreakType.UnPaidBreak;
            }
            private set { }
        }
    }
}
