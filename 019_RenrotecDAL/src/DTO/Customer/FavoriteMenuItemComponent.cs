/*
 * Join object linking a favorite menu item to a favorite component, holding both foreign-key ids
 * and both object references. The setters are plain field writes, so assigning a reference leaves
 * its id unchanged, and the reverse.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class FavoriteMenuItemComponent
    {
        /// <summary>
        /// No property has DataMember, so data-contract serialization writes none of these values.
        /// </summary>
        public virtual System.Guid FavoriteMenuItemComponentId { get; set; }

        private System.Guid _favoriteMenuItemId;
        public virtual System.Guid FavoriteMenuItemId
        {
            get { return _favoriteMenuItemId; }
            set { _favoriteMenuItemId = value; }
        }

        private System.Guid _favoriteComponentId;
        public virtual System.Guid FavoriteComponentId
        {
            get { return _favoriteComponentId; }
            set { _favoriteComponentId = value; }
        }

        public virtual byte[] Timestamp { get; set; }

        private Renrotec.DAL.DTO.Customer.FavoriteComponent _favoriteComponent;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteComponent FavoriteComponent { get { return _favoriteComponent; } set { _favoriteComponent = value; } }

        private Renrotec.DAL.DTO.Customer.FavoriteMenuItem _favoriteMenuItem;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteMenuItem FavoriteMenuItem { get { return _favoriteMenuItem; } set { _favoriteMenuItem = value; } }
        public FavoriteMenuItemComponent() {

        }
    }
}
