/*
 * A serving option category tag: a tag name and a nullable Guid id, so a tag can be sent by name
 * alone.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOptionCategoryTag {
        
        [DataMemberAttribute()]
        public Nullable<System.Guid> ServingOptionCategoryTagId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string TagName {
            get;
            set;
        }
    }
}
