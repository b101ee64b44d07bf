/*
 * Describes one rule as a data contract: a Guid id, a name, a description and integer limits. The
 * limits are a minimum, a maximum, a unique count, a free-up-to count and a nullable free-after
 * count, plus a flag saying whether default components are free.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Rule {
        
        [DataMemberAttribute()]
        public System.Guid RuleId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool DefaultComponentsAreFree {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }

        /// <summary>
        /// Only FreeAfter is nullable, so null can mark it unset; the other limits read as 0 when
        /// absent, and this class checks no relation between them.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> FreeAfter {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int FreeUpTo {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int MaxAllowed {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int MaxUnique {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int MinRequired {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }
    }
}
