/*
 * A minimal tag reference that holds only its Guid id. ComponentCategoryTag extends it with the
 * tag name.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CollapsedComponentCategoryTag
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ComponentCategoryTagId { get; set; }
    }
}
