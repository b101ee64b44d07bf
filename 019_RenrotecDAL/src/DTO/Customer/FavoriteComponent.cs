/*
 * Records a component chosen within a favorite menu item, found by ComponentId and tied back to
 * its item by FavoriteMenuItemId, together with the serving options picked for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class FavoriteComponent
    {
        [DataMember]
        public virtual System.Guid FavoriteComponentId { get; set; }

        [DataMember]
        public virtual System.Guid FavoriteMenuItemId { get; set; }

        [DataMember]
        public virtual System.Guid ComponentId { get; set; }

        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// No constructor creates this list, so it is null unless set.
        /// </summary>
        [DataMember]
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteServingOption> FavoriteServingOptions { get; set; }
    }
}
