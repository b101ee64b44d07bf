/*
 * Describes one favorite: the menu item and category it points to, the owning customer, an
 * optional OriginalMenuItemId, and the components and serving options chosen. FavoriteMenuItemId
 * is the key Customer and FavoriteGroup use to find, replace and remove entries, and
 * Customer.AddFavorite fills it with a new Guid when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
	[DataContract, Serializable]
	public class FavoriteMenuItem
	{
		[DataMember]
		public virtual System.Guid FavoriteMenuItemId { get; set; }

		[DataMember]
		public virtual string Name { get; set; }

		[DataMember]
		public virtual string Description { get; set; }

		[DataMember]
		public virtual System.Guid MenuItemId { get; set; }

		[DataMember]
		public virtual System.Guid MenuItemCategoryId { get; set; }

		[DataMember]
		public virtual System.Nullable<System.Guid> OriginalMenuItemId { get; set; }

		[DataMember]
		public virtual System.Guid CustomerId { get; set; }

		[DataMember]
		public virtual System.DateTime LastModifiedOn { get; set; }

		public virtual byte[] Timestamp { get; set; }

		[DataMember]
		public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteComponent> FavoriteComponents { get; set; }

		[DataMember]
		public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteServingOption> FavoriteServingOptions { get; set; }
	}
}
