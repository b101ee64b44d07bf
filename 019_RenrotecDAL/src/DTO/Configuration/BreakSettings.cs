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
        /// Derived from IsPaidBreak; with no setter, the deserializer cannot restore it.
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
