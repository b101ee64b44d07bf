/*
 * Serializable data contracts for interface colors. InterfaceColors wraps a list that starts
 * empty, and each InterfaceColor holds an id, name, description, integer enum value, a color
 * string and an account id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class InterfaceColors
    {
        /// <summary>
        /// Only new instances get this empty list. DataContractSerializer skips constructors, so a
        /// deserialized list depends on the data.
        /// </summary>
        public InterfaceColors()
        {
            InterfaceColor = new List<InterfaceColor>();
        }

        [DataMember]
        public List<InterfaceColor> InterfaceColor { get; set; }
    }

    [DataContract]
    [Serializable]
    public class InterfaceColor
    {
        [DataMember]
        public Guid InterfaceColorId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string Color { get; set; }
        [DataMember]
        public Guid AccountId { get; set; }
    }
}
