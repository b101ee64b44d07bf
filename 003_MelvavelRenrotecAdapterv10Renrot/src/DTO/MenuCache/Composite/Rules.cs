/*
 * Holds the full rules in a list that starts empty. SetList replaces the list with the caller's
 * list by reference, so a null or shared list is kept as it is passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class Rules : ICompositeEntity<Rule>
    {
        public Rules()
        {
            Rule = new List<Rule>();
        }

        public void SetList(List<Rule> l)
        {
            Rule = l;
        }
        [DataMember]
        public List<Rule> Rule { get; set; }
    }
}
