using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Taxes
{
    /// <summary>
    /// Tax rate with its billing cycle.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TaxRate
    {
        [DataMember]
        public Guid TaxRateId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double CycleStart { get; set; }

        [DataMember]
        public string CycleEnd { get; set; }

        /// <summary>
        /// Held as a double, so decimal rates are stored as binary approximations.
        /// </summary>
        [DataMember]
        public double Rate { get; set; }
    }
}
