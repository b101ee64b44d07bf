/*
 * Serializable data contracts for interface margins. InterfaceMargins wraps a list that starts
 * empty, and each InterfaceMargin holds an id, name, description, integer enum value, an integer
 * margin and an account id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class InterfaceMargins
    {
        /// <summary>
        /// Gives new instances an empty list. DataContractSerializer does not call this constructor
        /// when reading.
        /// </summary>
        public InterfaceMargins()
        {
            InterfaceMargin = new List<InterfaceMargin>();
        }

        [DataMember]
        public List<InterfaceMargin> InterfaceMargin { get; set; }
    }


    [DataContract]
    [Serializable]
    public class InterfaceMargin
    {
        [DataMember]
        public Guid InterfaceMarginId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public int Margin { get; set; }
        [DataMember]
        public Guid AccountId { get; set; }
    }
}
