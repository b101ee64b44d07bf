/*
 * Wraps an array of Rule for DataDefinition; the array is null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Rules {
        [DataMemberAttribute()]
        public Rule[] Rule { get; set; }
    }
}
