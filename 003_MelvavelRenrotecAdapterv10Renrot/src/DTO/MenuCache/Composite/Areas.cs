/*
 * Holds the Area rows as one serializable list that starts empty and is replaced whole by SetList.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Areas : ICompositeEntity<Area>
    { 
        public Areas()
        {
            this.Area = new List<Area>();
        }
        public void SetList(List<Area> list)
		{
            this.Area = list;
		}
		
        /// <summary>
        /// DataContractSerializer does not run the constructor, so if a payload lacks this member
        /// the list comes back null rather than empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Area> Area {
            get;
            set;
        }
        
    }
}
