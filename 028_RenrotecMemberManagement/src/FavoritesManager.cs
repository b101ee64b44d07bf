/*
 * Manages a customer's favorite menu items and the named groups that hold them, on top of an
 * injected membership service. Every public operation first loads the whole Customer through
 * GetCustomerByCustomerId. Reads copy items into new lists. Writes change the loaded customer in
 * memory and then send it back in full through UpdateCustomer. Each service call passes a freshly
 * generated transaction Guid and two zero numbers held in static fields. Some methods reject
 * Guid.Empty ids with WCF typed faults, while a customer the service does not return leads to an
 * empty result, false or no change rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using log4net;
using Renrotec.DAL.DTO.Customer;
using Renrotec.Common.Exceptions.Resources;
using System.ServiceModel;
using Renrotec.Common.Exceptions;

namespace Renrotec.MemberManagement
{
    public class FavoritesManager : IFavoritesManager
    {
        /// <summary>
        /// Logger keyed to the declaring type; below it only warns when a customer lookup by id
        /// finds nothing.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Held as a delegate to Guid.NewGuid rather than as a value, so each
        /// TEMPORARY_TRANSACTIONID() call yields a new Guid, and a read-then-update method sends
        /// two different transaction ids.
        /// </summary>
        private static Func<Guid> TEMPORARY_TRANSACTIONID = Guid.NewGuid;
        /// <summary>
        /// Passed with TEMPORARY_USER_NUMBER as the second and third argument of every membership
        /// service call; both stay 0 because nothing in this class assigns them.
        /// </summary>
        private static int TEMPORARY_CHECK_NUMBER = 0;
        private static int TEMPORARY_USER_NUMBER = 0;

        /// <summary>
        /// The only instance state: set once in the constructor and never null afterwards, so no
        /// method rechecks it.
        /// </summary>
        private readonly IMembershipService _membershipService;

        public FavoritesManager(IMembershipService membershipService)
        {
         
            // Failing at construction keeps every later method free of null checks on the service.
            if (membershipService == null)
            {
                throw new ArgumentNullException("membershipService");
            }
          
            this._membershipService = membershipService;

        }

        /// <summary>
        /// Returns a synthetic root group first, followed by the customer's stored groups in the
        /// order the service gives them. An empty id returns an empty list without calling the
        /// service.
        /// </summary>
        public IList<FavoriteGroup> GetFavoriteGroupsForCustomer(Guid customerId)
        {
            if (customerId == Guid.Empty)
            {
                return new List<FavoriteGroup>();
            }

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER,customerId);
         

            if (customer != null)
            {
                List<FavoriteGroup> favoriteGroups = new List<FavoriteGroup>();

                // CreateRootGroup always returns a new group, so for a found customer the root is
                // element 0 even when it holds no items.
                FavoriteGroup root = CreateRootGroup(customer);

                if (root != null)
                {
                    favoriteGroups.Add(root);
                }

                if (customer.FavoriteGroups != null)
                {
                    // Stored groups are added as the same instances the service returned, not
                    // rebuilt.
                    foreach (FavoriteGroup group in customer.FavoriteGroups)
                    {
                        favoriteGroups.Add(group);
                    }
                }

                return favoriteGroups;
            }
            // Reached only when the service returned no customer; the caller still gets an empty
            // list, not an error.
            Log.WarnFormat("Not able to find customer: {0}", customerId);
            return new List<FavoriteGroup>();
        }

        /// <summary>
        /// Builds an unsaved group with Guid.Empty as its id that collects every favorite not
        /// listed in any stored group. Example: favorites A, B, C with one group holding B gives a
        /// root holding A and C.
        /// </summary>
        private FavoriteGroup CreateRootGroup(Customer customer)
        {
            FavoriteGroup root = new FavoriteGroup();

            root.FavoriteGroupId = Guid.Empty;
            root.CustomerId = customer.CustomerId;
            root.Name = "Root";
            root.Description = "Group of favorites without group membership";
            // Stamped with the current time on each call, so it reflects when the root was built,
            // not any stored change.
            root.LastModifiedOn = DateTime.Now;
            root.FavoriteMenuItems = new List<FavoriteMenuItem>();

            if (customer != null && customer.FavoriteMenuItems != null)
            {
                foreach (FavoriteMenuItem item in customer.FavoriteMenuItems)
                {
                    // Each item triggers a scan of every group, so the cost grows with items times
                    // groups.
                    if (IsFavoriteGroupMember(customer, item.FavoriteMenuItemId) == false)
                    {
                        root.FavoriteMenuItems.Add(item);
                    }
                }
            }


            return root;
        }

        /// <summary>
        /// True when any stored group lists the id. The loop keeps scanning after a match, and null
        /// group or item lists count as empty. The customer must not be null, since FavoriteGroups
        /// is read without a check.
        /// </summary>
        public bool IsFavoriteGroupMember(Customer customer, Guid favoriteMenuItemId)
        {
            var isMember = false;
            if (customer.FavoriteGroups != null)
            {
                foreach (var favoriteGroup in customer.FavoriteGroups)
                {
                    if (favoriteGroup.FavoriteMenuItems != null)
                    {
                        if (
                            favoriteGroup.FavoriteMenuItems.Exists(
                                x => (x.FavoriteMenuItemId == favoriteMenuItemId)))
                        {
                            isMember = true;
                        }
                    }
                }
            }

            return isMember;
        }

        /// <summary>
        /// Guid.Empty is the id given to the synthetic root, which is never stored, so it is
        /// rejected here; root items are only reachable through GetFavoriteGroupsForCustomer.
        /// </summary>
        public IList<FavoriteMenuItem> GetFavoritesInGroup(Guid customerId, Guid favoriteGroupId)
        {
            if (favoriteGroupId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidFavoriteGroupException>(new RenrotecInvalidFavoriteGroupException(String.Format(CommonResource.favorite_group_id, favoriteGroupId)), CommonResource.faultreason_InvalidFavoriteGroup);
            }
            List<FavoriteMenuItem> favoriteList = new List<FavoriteMenuItem>();

            Customer customer = _membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null && customer.FavoriteGroups != null)
            {
                // Every stored group with a matching id contributes, so two groups sharing an id
                // would have their items concatenated. An unknown customer or group yields an
                // empty list.
                foreach (FavoriteGroup group in customer.FavoriteGroups.Where(
                    x => x.FavoriteGroupId == favoriteGroupId))
                {
                    if (group.FavoriteMenuItems != null)
                    {
                        favoriteList.AddRange(group.FavoriteMenuItems);
                    }
                }
            }

            return favoriteList;

        }

        /// <summary>
        /// Flat copy of all the customer's favorites, grouped or not; an unknown customer gives an
        /// empty list.
        /// </summary>
        public IList<global::Renrotec.DAL.DTO.Customer.FavoriteMenuItem> GetAllFavorites(Guid customerId)
        {
            List<FavoriteMenuItem> favoriteList = new List<FavoriteMenuItem>();

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER,customerId);

            if (customer != null && customer.FavoriteMenuItems != null)
            {
                favoriteList.AddRange(customer.FavoriteMenuItems);
            }

            return favoriteList;
        }


        /// <summary>
        /// Three outcomes: a blank new item when the customer or its favorites list is missing; the
        /// matching item; or null when the list exists but holds no match, because FirstOrDefault
        /// returns the default.
        /// </summary>
        public global::Renrotec.DAL.DTO.Customer.FavoriteMenuItem GetFavoriteById(Guid customerId, Guid favoriteId)
        {
            FavoriteMenuItem dto = new FavoriteMenuItem();

            Customer customer = _membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null && customer.FavoriteMenuItems != null)
            {
                dto = customer.FavoriteMenuItems.FirstOrDefault(x => x.FavoriteMenuItemId == favoriteId);
            }

            return dto;
        }

        /// <summary>
        /// Removes the favorite from the customer's flat list and persists the whole customer. The
        /// result only reports that the customer and its list were loaded and the update was sent,
        /// not whether favoriteId was present.
        /// </summary>
        public bool DeleteFavorite(Guid customerId, Guid favoriteId)
        {
            Customer customer = _membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER,customerId);
          

            if (customer != null && customer.FavoriteMenuItems != null)
            {
                customer.RemoveFavorite(favoriteId);

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stamps the caller's dto with the current time before adding it, so the passed object
        /// itself is changed. dto is used without a null check, but only once the customer is
        /// found.
        /// </summary>
        public bool SaveFavorite(Guid customerId, FavoriteMenuItem dto)
        {
            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                dto.LastModifiedOn = DateTime.Now;
                customer.AddFavorite(dto);
                
                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same load, stamp and persist sequence as SaveFavoriteGroup; the only difference is that
        /// the change goes through Customer.UpdateFavoriteGroup instead of SetFavoriteGroup.
        /// </summary>
        public bool UpdateFavoriteGroup(Guid customerId, FavoriteGroup dto)
        {
            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                dto.LastModifiedOn = DateTime.Now;
                customer.UpdateFavoriteGroup(dto);

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stamps the group's LastModifiedOn, hands it to Customer.SetFavoriteGroup, then persists
        /// the whole customer; returns false when the customer is not found.
        /// </summary>
        public bool SaveFavoriteGroup(Guid customerId, FavoriteGroup dto)
        {
            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                dto.LastModifiedOn = DateTime.Now;
                customer.SetFavoriteGroup(dto);

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes a stored group and, with cascade, also deletes its favorites that no other group
        /// holds. Example: A in G1 and G2, B only in G1; deleting G1 with cascade keeps A and
        /// removes B.
        /// </summary>
        public bool DeleteFavoriteGroup(Guid customerId, Guid groupId, bool cascade)
        {
            if (customerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(String.Format(CommonResource.customer_invalid_customerId, customerId)), CommonResource.faultreason_InvalidCustomerID);
            }
            if (groupId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidFavoriteGroupException>(new RenrotecInvalidFavoriteGroupException(String.Format(CommonResource.favorite_group_id, groupId)), CommonResource.faultreason_InvalidFavoriteGroup);
            }

            Customer customer = _membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER,customerId);
         

            if (customer != null)
            {
                var group = customer.GetFavoriteGroup(groupId);

                // Without cascade, or when the group is not found, no favorites are touched; only
                // the group removal below runs.
                if (cascade && group != null && group.FavoriteMenuItems != null)
                {
                    foreach (var favorite in group.FavoriteMenuItems)
                    {
                        // The group being deleted is excluded from this check, so a favorite held
                        // only by it counts as unshared.
                        if (!IsMemberOfOtherGroup(customer, favorite.FavoriteMenuItemId, groupId))
                        {
                            customer.RemoveFavorite(favorite.FavoriteMenuItemId);
                        }
                    }
                }

                // Runs after the cascade loop, which reads this group's item list. Without
                // cascade, the group's favorites stay in the flat list and, being in no group,
                // show up in the root group next time.
                customer.RemoveFavoriteGroup(groupId);

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Like IsFavoriteGroupMember, but skips the group whose id equals groupId, so only
        /// memberships elsewhere count.
        /// </summary>
        private bool IsMemberOfOtherGroup(Customer customer, Guid favoriteId, Guid groupId)
        {
            var isMember = false;
            if (customer != null && customer.FavoriteGroups != null)
            {
                foreach (var favoriteGroup in customer.FavoriteGroups)
                {
                    if (favoriteGroup.FavoriteMenuItems != null && favoriteGroup.FavoriteGroupId != groupId)
                    {
                        if (
                            favoriteGroup.FavoriteMenuItems.Exists(
                                x => (x.FavoriteMenuItemId == favoriteId)))
                        {
                            isMember = true;
                        }
                    }
                }
            }

            return isMember;
        }

        /// <summary>
        /// Links an existing favorite from the customer's flat list into a group. It returns
        /// nothing and silently does nothing when the customer, group or favorite is not found;
        /// favoriteId is not checked for Guid.Empty.
        /// </summary>
        public void AddFavoriteToGroup(Guid customerId, Guid favoriteId, Guid groupId)
        {
            if (customerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(String.Format(CommonResource.customer_invalid_customerId, customerId)), CommonResource.faultreason_InvalidCustomerID);
            }
            if (groupId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidFavoriteGroupException>(new RenrotecInvalidFavoriteGroupException(String.Format(CommonResource.favorite_group_id, groupId)), CommonResource.faultreason_InvalidFavoriteGroup);
            }

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                FavoriteGroup group = customer.GetFavoriteGroup(groupId);
                FavoriteMenuItem menu = customer.GetFavorite(favoriteId);

                // Persisting only when both lookups succeed avoids a service write for a change
                // that did not happen.
                if (group != null && menu != null)
                {
                    group.AddFavorite(menu);

                    this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);
                }
            }
        }

        /// <summary>
        /// Unlinks the favorite from one group only; it stays in the flat list, so if no other
        /// group holds it, it moves into the root group. Returns false for an unknown customer or
        /// group.
        /// </summary>
        public bool RemoveFavoriteFromGroup(Guid customerId, Guid favoriteId, Guid groupId)
        {
            if (customerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(String.Format(CommonResource.customer_invalid_customerId, customerId)), CommonResource.faultreason_InvalidCustomerID);
            }
            if (groupId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidFavoriteGroupException>(new RenrotecInvalidFavoriteGroupException(String.Format(CommonResource.favorite_group_id, groupId)), CommonResource.faultreason_InvalidFavoriteGroup);
            }

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                FavoriteGroup group = customer.GetFavoriteGroup(groupId);
                if (group == null)
                {
                    return false;
                }
                group.RemoveFavorite(favoriteId);

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Clears the customer's favorites through Customer.ClearFavorites and persists;
        /// RemoveCustomerFavoriteGroups is the counterpart that calls ClearFavoriteGroups instead.
        /// </summary>
        public bool RemoveCustomerFavorites(Guid customerId)
        {
            if (customerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(String.Format(CommonResource.customer_invalid_customerId, customerId)), CommonResource.faultreason_InvalidCustomerID);
            }

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                customer.ClearFavorites();

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same validation, load and persist sequence as RemoveCustomerFavorites, applied to the
        /// groups.
        /// </summary>
        public bool RemoveCustomerFavoriteGroups(Guid customerId)
        {
            if (customerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(String.Format(CommonResource.customer_invalid_customerId, customerId)), CommonResource.faultreason_InvalidCustomerID);
            }

            Customer customer = this._membershipService.GetCustomerByCustomerId(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customerId);

            if (customer != null)
            {
                customer.ClearFavoriteGroups();

                this._membershipService.UpdateCustomer(TEMPORARY_TRANSACTIONID(), TEMPORARY_CHECK_NUMBER, TEMPORARY_USER_NUMBER, customer);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a new MenuItemDal on each call and reports whether a menu item record exists for
        /// the id.
        /// </summary>
        private static bool IsValidMenuItem(Guid id)
        {
            GenericDal<MenuItem> dal = new MenuItemDal();

            return dal.SelectRecordById(id) != null;
        }
    }
}
