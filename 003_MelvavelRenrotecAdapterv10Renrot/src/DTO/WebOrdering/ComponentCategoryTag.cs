/*
 * Holds two data contracts: ComponentCategoryTags, a wrapper whose ComponentCategoryTag array
 * holds the tags, and ComponentCategoryTag itself, a tag name with a nullable id.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ComponentCategoryTags {
        
        [DataMemberAttribute()]
        public ComponentCategoryTag[] ComponentCategoryTag {
            get;
            set;
        }
    }
    
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ComponentCategoryTag {
        
        /// <summary>
        /// Nullable, so a tag can be sent without an id.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<System.Guid> ComponentCategoryTagId {get; set;}
        [DataMemberAttribute()]
        public string TagName {get; set;}
    }
}
