/*
 * Serializable data contracts for interface dimensions. InterfaceDimensions wraps a list that
 * starts empty, and each InterfaceDimension holds an id, name, description, an integer dimension
 * and an account id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class InterfaceDimensions
    {
        public InterfaceDimensions()
        {
            InterfaceDimension = new List<InterfaceDimension>();
        }

        [DataMember]
        public List<InterfaceDimension> InterfaceDimension { get; set; }
    }

    [DataContract]
    [Serializable]
    public class InterfaceDimension
    {
        [DataMember]
        public Guid InterfaceDimensionId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Nullable here, unlike EnumValue on the color, font, margin and media item contracts, so
        /// a dimension may have no enum value.
        /// </summary>
        [DataMember]
        public int? EnumValue { get; set; }
        [DataMember]
        public int Dimension { get; set; }
        [DataMember]
        public Guid AccountId { get; set; } 
    }
}
