using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// A weight read for an item sold by weight, with its unit of measure.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Weight
    {
        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string UnitOfMeasure { get; set; }
    }
}
