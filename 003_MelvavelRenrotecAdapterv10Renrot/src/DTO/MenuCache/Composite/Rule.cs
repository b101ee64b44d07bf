/*
 * Contracts for rules. The full Rule has a name, a description, integer limits for required,
 * allowed, unique and free counts, and a flag about default components. CollapsedRule carries only
 * the id.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class Rule
    {
        [DataMember]
        public Guid RuleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int MinRequired { get; set; }

        [DataMember]
        public int MaxAllowed { get; set; }

        [DataMember]
        public int MaxUnique { get; set; }

        [DataMember]
        public int FreeUpTo { get; set; }

        /// <summary>
        /// FreeAfter is the only count that is nullable, so it alone can be left unset. The other
        /// limits always hold a number, which is 0 when none is given.
        /// </summary>
        [DataMember]
        public int? FreeAfter { get; set; }

        [DataMember]
        public bool DefaultComponentsAreFree { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedRule
    {
        [DataMember]
        public Guid RuleId { get; set; }
    }
}
