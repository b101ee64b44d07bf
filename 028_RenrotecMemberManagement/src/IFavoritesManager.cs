using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Customer;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Every member keys on customerId, except IsFavoriteGroupMember, which takes a Customer
    /// object. Saving is split three ways. SaveFavorite either updates or creates.
    /// SaveFavoriteGroup only creates. UpdateFavoriteGroup only edits an existing group. Most
    /// members report their outcome through a bool. AddFavoriteToGroup returns void, so callers
    /// cannot read success from its result. DeleteFavoriteGroup with cascade false leaves the
    /// group's memberships and favorite items in place. RemoveCustomerFavorites and
    /// RemoveCustomerFavoriteGroups are separate calls, so clearing a customer fully needs both.
    /// </summary>
    public interface IFavoritesManager
    {
        /// <summary>
        /// Finds all of the FavoriteGroup records for a given customer
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        IList<FavoriteGroup> GetFavoriteGroupsForCustomer(Guid customerId);

        /// <summary>
        /// Tests to see if this customer has this menu item as a member of a favorite group
        /// </summary>
        /// <param name="customer"></param>
        /// <param name="favoriteMenuItemId"></param>
        /// <returns></returns>
        bool IsFavoriteGroupMember(DAL.DTO.Customer.Customer customer, Guid favoriteMenuItemId);
        
        /// <summary>
        /// Gets all favorites that are members of a given group
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="favoriteGroupId"></param>
        /// <returns></returns>
        IList<FavoriteMenuItem> GetFavoritesInGroup(Guid customerId, Guid favoriteGroupId);

        /// <summary>
        /// Gets every FavoriteMenuItem that a customer has created
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        IList<FavoriteMenuItem> GetAllFavorites(Guid customerId);

        /// <summary>
        /// Gets a single favorite (this is our liked item that may or may not be in a group)
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="favoriteId"></param>
        /// <returns></returns>
        FavoriteMenuItem GetFavoriteById(Guid customerId, Guid favoriteId);

        /// <summary>
        /// Removes a favorite from the system
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="favoriteId"></param>
        /// <returns></returns>
        bool DeleteFavorite(Guid customerId, Guid favoriteId);

        /// <summary>
        /// Updates a given favorite if it exists, otherwise it creates an new one
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="dto"></param>
        /// <returns></returns>
        bool SaveFavorite(Guid customerId, FavoriteMenuItem dto);

        /// <summary>
        /// Updates an existing favorite group
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="dto"></param>
        /// <returns></returns>
        bool UpdateFavoriteGroup(Guid customerId, FavoriteGroup dto);

        /// <summary>
        /// Creates a new favorite group and associates it with a customer
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="dto"></param>
        /// <returns></returns>
        bool SaveFavoriteGroup(Guid customerId, FavoriteGroup dto);

        /// <summary>
        /// Deletes a favorite group
        /// </summary>
        /// <param name="customerId">Used to check group entitlement</param>
        /// <param name="groupId">Favorite group to delete</param>
        /// <param name="cascade">Set true to delete this groups memberships and favorite items, false otherwise</param>
        /// <returns></returns>
        bool DeleteFavoriteGroup(Guid customerId, Guid groupId, bool cascade);

        /// <summary>
        /// Adds a favorite item to a group as a member
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="favoriteId"></param>
        /// <param name="groupId"></param>
        void AddFavoriteToGroup(Guid customerId, Guid favoriteId, Guid groupId);

        /// <summary>
        /// Removes a favorite item that is a memeber of this group from the group
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="favoriteId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        bool RemoveFavoriteFromGroup(Guid customerId, Guid favoriteId, Guid groupId);

        /// <summary>
        /// Removes all favorites for a given customer
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        bool RemoveCustomerFavorites(Guid customerId);

        /// <summary>
        /// Removes all memberships and group records for a given customer
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        bool RemoveCustomerFavoriteGroups(Guid customerId);
    }
}
