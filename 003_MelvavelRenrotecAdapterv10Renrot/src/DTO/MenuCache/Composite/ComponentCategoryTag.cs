/*
 * Adds the tag's name to the collapsed tag, whose id is serialized alongside it through the data
 * contract base.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ComponentCategoryTag : CollapsedComponentCategoryTag
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TagName { get; set; }
        
    }
}
