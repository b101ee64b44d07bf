/*
 * A minimal category reference that holds only the id and an optional external code.
 * ComponentCategory derives from it and adds the full details, so either type can fill a
 * CollapsedComponentCategory property.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CollapsedComponentCategory
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ComponentCategoryId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ExternalCode { get; set; }
    }
}
