/*
 * Two data contracts for a category tag: the full form with an id and a name, and a collapsed form
 * that carries only the id, for use when another record refers to a tag.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuItemCategoryTag
    {
        [DataMember]
        public Guid MenuItemCategoryTagId {get;set;}
        [DataMember]
        public string TagName { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedMenuItemCategoryTag
    {
        [DataMember]
        public Guid MenuItemCategoryTagId { get; set; }
    }
}
