/*
 * A category tag with a name and a non-nullable Guid id, unlike ComponentCategoryTag and
 * ServingOptionCategoryTag, whose ids are nullable.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryTag {
        [DataMemberAttribute()]
        public System.Guid MenuItemCategoryTagId {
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
