/*
 * Records one serving option chosen in a favorite. FavoriteComponentId and FavoriteMenuItemId are
 * both nullable, so either of them can be absent.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class FavoriteServingOption
    {
        [DataMember]
        public virtual System.Guid FavoriteServingOptionId { get; set; }

        [DataMember]
        public virtual System.Nullable<System.Guid> FavoriteComponentId { get; set; }

        [DataMember]
        public virtual System.Nullable<System.Guid> FavoriteMenuItemId { get; set; }

        [DataMember]
        public virtual System.Guid ServingOptionId { get; set; }

        public virtual byte[] Timestamp { get; set; }
    }
}
