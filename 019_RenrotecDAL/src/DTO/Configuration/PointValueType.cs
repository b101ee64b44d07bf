/*
 * Defines a base point value type and four subclasses whose constructors fix Name and TypeId:
 * Currency 0, PercentDiscount 1, FixedAmountDiscount 2, TrackingPoint 3. The KnownType attributes
 * let a data-contract serializer accept any of the four where a PointValueType is declared.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(Currency))]
    [KnownType(typeof(PercentDiscount))]
    [KnownType(typeof(FixedAmountDiscount))]
    [KnownType(typeof(TrackingPoint))]
    public class PointValueType
    {
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public Int32 TypeId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Currency : PointValueType
    {
        public Currency()
        {
            this.Name = "Monetary Value";
            // A data-contract serializer does not run this constructor when reading, so a received
            // object's Name and TypeId come from the data.
            this.TypeId = 0;
        }
    }

    [Serializable]
    [DataContract]
    public class PercentDiscount : PointValueType
    {
        public PercentDiscount()
        {
            this.Name = "Percent Discount Value";
            this.TypeId = 1;
        }
    }

    [Serializable]
    [DataContract]
    public class FixedAmountDiscount : PointValueType
    {
        public FixedAmountDiscount()
        {
            this.Name = "Fixed Amount Discount Value";
            this.TypeId = 2;
        }
    }
    [Serializable]
    [DataContract]
    public class TrackingPoint : PointValueType
    {
        public TrackingPoint()
        {
            this.Name = "Tracking Point Value";
            this.TypeId = 3;
        }
    }
}
