/*
 * Serializable data contracts for interface fonts. InterfaceFonts wraps a list that starts empty,
 * and each InterfaceFont holds an id, name, description, integer enum value, a font name string
 * and an account id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class InterfaceFonts
    {
        /// <summary>
        /// The list is created only for new instances. Deserialization does not run this
        /// constructor.
        /// </summary>
        public InterfaceFonts()
        {
            InterfaceFont = new List<InterfaceFont>();
        }

        [DataMember]
        public List<InterfaceFont> InterfaceFont { get; set; }
    }

    [DataContract]
    [Serializable]
    public class InterfaceFont
    {
        [DataMember]
        public Guid InterfaceFontId{ get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string FontName { get; set; }     
        [DataMember]
        public Guid AccountId { get; set; }
    }
}
