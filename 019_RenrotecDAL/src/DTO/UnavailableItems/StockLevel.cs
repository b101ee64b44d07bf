/*
 * Pairs an item id with its stock count, stored as a double so fractional counts fit.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.UnavailableItems
{
    [DataContract, Serializable]
    public class StockLevel
    {
        [DataMember]
        public Guid StockLevelId { get; set; }    

        [DataMember]
        public double StockCount { get; set; }
    }
}
