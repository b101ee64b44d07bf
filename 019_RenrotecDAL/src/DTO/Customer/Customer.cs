/*
 * Holds one customer's profile, contact and loyalty data as a data contract, and keeps two
 * favorite collections in step: a flat list of favorite menu items and a list of favorite groups,
 * where each group has its own item list. The add and set methods create a list on first use and
 * upsert by id, giving a new Guid to an entry whose id is Guid.Empty. Removing a favorite by id
 * also removes it from every group. FavoriteMenuItems, FavoriteGroups and Timestamp carry no
 * DataMember, so data-contract serialization does not write them.
 */
using System;
using System.Collections.Generic;
using System.Management.Instrumentation;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
	[DataContract, Serializable]
	public class Customer
	{
		[DataMember]
		public virtual System.Guid CustomerId { get; set; }

		[DataMember]
		public virtual string LoginName { get; set; }

		[DataMember]
		public virtual string AccountNumber { get; set; }

		[DataMember]
		public virtual string FirstName { get; set; }

		[DataMember]
		public virtual string LastName { get; set; }

		[DataMember]
		public virtual string Password { get; set; }

		[DataMember]
		public virtual System.Nullable<System.DateTime> Birthday { get; set; }

		[DataMember]
		public virtual string EmailAddress { get; set; }

		[DataMember]
		public virtual string Address1 { get; set; }

		[DataMember]
		public virtual string Address2 { get; set; }

		[DataMember]
		public virtual string City { get; set; }

		[DataMember]
		public virtual string State { get; set; }

		[DataMember]
		public virtual string Zip { get; set; }

		[DataMember]
		public virtual string Phone { get; set; }

		[DataMember]
		public virtual System.DateTime CreatedDate { get; set; }

		[DataMember]
		public virtual System.DateTime LastModifiedOn { get; set; }

		public virtual byte[] Timestamp { get; set; }

		[DataMember]
		public virtual System.Nullable<System.Guid> AccountId { get; set; }

		[DataMember]
		public virtual System.Guid CreatedSiteId { get; set; }

		/// <summary>
		/// Kept on the contract but marked obsolete; new code reads the card number from
		/// LoyaltyAccount, which the constructor always creates.
		/// </summary>
		[DataMember]
        [Obsolete("use loyaltyaccount.cardnumber")]
		public virtual string LoyaltyCardNumber { get; set; }

        [DataMember]
        public virtual LoyaltyAccount LoyaltyAccount { get; set; }

		[DataMember]
        [Obsolete("use loyaltyaccount.description")]
		public string LoyaltyDescription { get; set; }

		[DataMember]
		public string CurrentTier { get; set; }

		/// <summary>
		/// Backing field for FavoriteMenuItems. It is null until AddFavorite creates the list or a
		/// caller assigns one, and every method here checks for null before using it.
		/// </summary>
		private System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteMenuItem> _favoriteMenuItems;
		public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteMenuItem> FavoriteMenuItems { get { return _favoriteMenuItems; } set { _favoriteMenuItems = value; } }

		/// <summary>
		/// Backing field for FavoriteGroups. It is null until SetFavoriteGroup creates it;
		/// UpdateFavoriteGroup treats a null list as a missing group, and the other methods skip
		/// it.
		/// </summary>
		private System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteGroup> _favoriteGroup;
		public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.FavoriteGroup> FavoriteGroups { get { return _favoriteGroup; } set { _favoriteGroup = value; } }

        [DataMember]
        [Obsolete("use loyaltyaccount.programenrollments")]
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.ProgramEnrollment> ProgramEnrollments { get; set; }

        /// <summary>
        /// Drops every group with this id. The group's items stay in FavoriteMenuItems, so removing
        /// a group never removes favorites. Does nothing when the list is null or the id is absent.
        /// </summary>
        public void RemoveFavoriteGroup(System.Guid groupId)
        {
            if (FavoriteGroups != null)
            {
                FavoriteGroups.RemoveAll(x => x.FavoriteGroupId == groupId);
            }
        }
        /// <summary>
        /// Removes the item from the flat list and then, only if at least one entry was removed
        /// there, from every group. Example: item X in the flat list and in groups A and B is gone
        /// from all three; X only in group A and not in the flat list leaves everything unchanged.
        /// </summary>
        public void RemoveFavorite(System.Guid favoriteMenuItemId)
        {
            if (FavoriteMenuItems != null)
            {
                if (FavoriteMenuItems.RemoveAll(x => x.FavoriteMenuItemId == favoriteMenuItemId) > 0)
                {
                    if (FavoriteGroups != null)
                    {
                        foreach (FavoriteGroup fg in FavoriteGroups)
                        {
                            if (fg.FavoriteMenuItems != null)
                            {
                                fg.FavoriteMenuItems.RemoveAll(x => x.FavoriteMenuItemId == favoriteMenuItemId);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies only Name and Description onto the stored group with the same id, editing that
        /// instance in place, so its FavoriteMenuItems and other fields stay as they were. Throws
        /// ArgumentNullException for a Guid.Empty id, and InstanceNotFoundException when there is
        /// no list or no match.
        /// </summary>
        public void UpdateFavoriteGroup(FavoriteGroup group)
        {
            if (group.FavoriteGroupId == Guid.Empty)
            {
                throw new ArgumentNullException("group");
            }
            if (FavoriteGroups == null)
            {
                throw new InstanceNotFoundException("FavoriteGroup");
            }
            if (!FavoriteGroups.Exists(x => x.FavoriteGroupId == group.FavoriteGroupId))
            {
                throw new InstanceNotFoundException("FavoriteGroup");
            }
            FavoriteGroup favoriteGroup = FavoriteGroups.Find(x => x.FavoriteGroupId == group.FavoriteGroupId);
            if (favoriteGroup == null)
            {
                throw new InstanceNotFoundException("FavoriteGroup");
            }
            favoriteGroup.Name = group.Name;
            favoriteGroup.Description = group.Description;
        }
        /// <summary>
        /// Upserts by id. An empty id gets a new Guid, written into the caller's object, before the
        /// group is added. An unknown id is added as is. A known id has all matching entries
        /// removed and the passed object appended, so the group moves to the end of the list and
        /// keeps only the items the new object carries.
        /// </summary>
        public void SetFavoriteGroup(FavoriteGroup group)
        {
            if (FavoriteGroups == null)
            {
                FavoriteGroups = new List<FavoriteGroup>();
            }
            if (group.FavoriteGroupId == Guid.Empty)
            {
                group.FavoriteGroupId = Guid.NewGuid();
                FavoriteGroups.Add(group);
            }
            else if (!FavoriteGroups.Exists(x => x.FavoriteGroupId == group.FavoriteGroupId))
            {
                FavoriteGroups.Add(group);
            }
            else
            {
                FavoriteGroups.RemoveAll(x => x.FavoriteGroupId == group.FavoriteGroupId);
                FavoriteGroups.Add(group);
            }
        }
        /// <summary>
        /// Empties the group list but leaves FavoriteMenuItems intact; ClearFavorites does the
        /// reverse.
        /// </summary>
        public void ClearFavoriteGroups()
        {
            if (FavoriteGroups != null)
            {
                FavoriteGroups.Clear();
            }
        }

        /// <summary>
        /// Returns the first group with this id, or null when none matches or the list is null.
        /// </summary>
        public FavoriteGroup GetFavoriteGroup(System.Guid id)
        {
            FavoriteGroup result = null;
            if (FavoriteGroups != null)
            {
                result = FavoriteGroups.Find(x => x.FavoriteGroupId == id);
            }
            return result;
        }
        /// <summary>
        /// Uses the same upsert rules as SetFavoriteGroup, but only on the flat list. When an
        /// existing id is replaced, groups keep referring to the old instance.
        /// </summary>
        public void AddFavorite(FavoriteMenuItem favorite)
        {
            if (FavoriteMenuItems == null)
            {
                FavoriteMenuItems = new List<FavoriteMenuItem>();
            }

            if (favorite.FavoriteMenuItemId == Guid.Empty)
            {
                favorite.FavoriteMenuItemId = Guid.NewGuid();
                FavoriteMenuItems.Add(favorite);

            }
            else if (!FavoriteMenuItems.Exists(x => x.FavoriteMenuItemId == favorite.FavoriteMenuItemId))
            {
                FavoriteMenuItems.Add(favorite);
            }
            else
            {
                FavoriteMenuItems.RemoveAll(x => x.FavoriteMenuItemId == favorite.FavoriteMenuItemId);
                FavoriteMenuItems.Add(favorite);

            }
        }
        /// <summary>
        /// Empties the flat list and each group's items through FavoriteGroup.ClearFavorites, but
        /// keeps the groups themselves.
        /// </summary>
        public void ClearFavorites()
        {
            if (FavoriteMenuItems != null)
            {
                FavoriteMenuItems.Clear();
            }
            if (FavoriteGroups != null)
            {
                foreach (FavoriteGroup group in FavoriteGroups)
                {
                    group.ClearFavorites();
                }
            }
        }

        /// <summary>
        /// Returns the first favorite with this id, or null when none matches or the list is null.
        /// </summary>
        public FavoriteMenuItem GetFavorite(System.Guid id)
        {
            FavoriteMenuItem result = null;
            if (FavoriteMenuItems != null)
            {
                result = FavoriteMenuItems.Find(x => x.FavoriteMenuItemId == id);
            }
            return result;
        }
        /// <summary>
        /// Only ProgramEnrollments and LoyaltyAccount are created here; the favorite lists stay
        /// null. DataContractSerializer builds instances without running constructors, so a
        /// deserialized customer can still hold nulls here.
        /// </summary>
        public Customer()
        {
            this.ProgramEnrollments = new List<Renrotec.DAL.DTO.Customer.ProgramEnrollment>();
            this.LoyaltyAccount = new LoyaltyAccount();
        }
    }
}
