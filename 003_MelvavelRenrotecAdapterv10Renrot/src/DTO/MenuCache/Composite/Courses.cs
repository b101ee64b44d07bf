/*
 * A serializable container for the Course type from Renrotec.WinApi.DTO.MenuCache.Composite,
 * brought in under the alias Course. It starts with an empty list, and SetList swaps in the
 * caller's list reference.
 */
using System;
using System.Collections.Generic;

using Course = Renrotec.WinApi.DTO.MenuCache.Composite.Course;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Courses : ICompositeEntity<Course>
    { 
        public Courses()
        {
            this.Course = new List<Course>();
        }
        public void SetList(List<Course> l)
		{
            this.Course = l;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Course> Course {
            get;
            set;
        }
        
    }
}
