/*
 * A minimal course reference that serializes only the course Guid, which is Guid.Empty when unset.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CollapsedCourse
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CourseId { get; set; }
    }
}
