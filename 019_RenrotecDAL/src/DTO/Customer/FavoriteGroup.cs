/*
 * Named group of a customer's favorites, keyed by FavoriteGroupId. Its item list is created on
 * first add and its entries are matched by FavoriteMenuItemId. Customer.ClearFavorites calls
 * ClearFavorites here, and Customer.RemoveFavorite edits FavoriteMenuItems directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
	[DataContract, Serializable]
	public class FavoriteGroup
	{
		[DataMember]
		public virtual System.Guid FavoriteGroupId { get; set; }

		[DataMember]
		public virtual System.Guid CustomerId { get; set; }

		[DataMember]
		public virtual string Name { get; set; }

		[DataMember]
		public virtual string Description { get; set; }

		[DataMember]
		public virtual System.DateTime LastModifiedOn { get; set; }

		public virtual byte[] Timestamp { get; set; }

		[DataMember]
		public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteMenuItem> FavoriteMenuItems { get; set; }

        /// <summary>
        /// Adds the item only when no entry has the same id. Unlike Customer.AddFavorite, it
        /// neither replaces a duplicate nor assigns an id, so a second item with a Guid.Empty id is
        /// ignored.
        /// </summary>
        public void AddFavorite(FavoriteMenuItem item)
        {
            if (FavoriteMenuItems == null)
            {
                FavoriteMenuItems = new List<FavoriteMenuItem>();
            }
            if (!FavoriteMenuItems.Exists(x => x.FavoriteMenuItemId == item.FavoriteMenuItemId))
            {
                FavoriteMenuItems.Add(item);
            }
        }
        public void ClearFavorites()
        {

            if (FavoriteMenuItems != null)
            {
                FavoriteMenuItems.Clear();
            }
        }
        /// <summary>
        /// Removes every entry with this id. The Exists check only skips the removal pass when
        /// nothing matches, and a null list does nothing.
        /// </summary>
        public void RemoveFavorite(System.Guid id)
        {
            if (FavoriteMenuItems!=null&&FavoriteMenuItems.Exists(x=> x.FavoriteMenuItemId == id))
            {
                FavoriteMenuItems.RemoveAll(x => x.FavoriteMenuItemId == id);
            }
        }
	}
}
