/*
 * Join object placing a favorite menu item into a favorite group, by id and by reference. Each id
 * setter clears its reference when that reference's id does not match the new value, so an
 * outdated object is not left beside a new key. Setting a reference leaves the id unchanged. No
 * property has DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class FavoriteMenuItemGroup
    {
        public virtual System.Guid FavoriteMenuItemGroupId { get; set; }

        private System.Guid _favoriteMenuItemId;
        /// <summary>
        /// Example: FavoriteMenuItem is loaded with id X. Assigning Y sets the reference to null
        /// and stores Y, while assigning X again does nothing.
        /// </summary>
        public virtual System.Guid FavoriteMenuItemId
        {
            get { return _favoriteMenuItemId; }
            set
            {
                if (_favoriteMenuItemId != value)
                {
                    if (this.FavoriteMenuItem != null && this.FavoriteMenuItem.FavoriteMenuItemId != value)
                    {
                        this.FavoriteMenuItem = null;
                    }
                    _favoriteMenuItemId = value;
                }
            }
        }

        private System.Guid _favoriteGroupId;
        /// <summary>
        /// Same rule for FavoriteGroup: if the loaded group's id differs from the new value, the
        /// group reference is set to null.
        /// </summary>
        public virtual System.Guid FavoriteGroupId
        {
            get { return _favoriteGroupId; }
            set
            {
                if (_favoriteGroupId != value)
                {
                    if (this.FavoriteGroup != null && this.FavoriteGroup.FavoriteGroupId != value)
                    {
                        this.FavoriteGroup = null;
                    }
                    _favoriteGroupId = value;
                }
            }
        }

        public virtual byte[] Timestamp { get; set; }

        private Renrotec.DAL.DTO.Customer.FavoriteGroup _favoriteGroup;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteGroup FavoriteGroup { get { return _favoriteGroup; } set { _favoriteGroup = value; } }

        private Renrotec.DAL.DTO.Customer.FavoriteMenuItem _favoriteMenuItem;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteMenuItem FavoriteMenuItem { get { return _favoriteMenuItem; } set { _favoriteMenuItem = value; } }
        public FavoriteMenuItemGroup() {

        }
    }
}
