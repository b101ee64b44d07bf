/*
 * Fills a PostingDetail that the caller passes in, changing it in place. Three methods each write
 * their own fields: check and item lines, outlet and table, and employee.
 * PostingMessageBuilder.BuildPostingDetail creates this builder with the message's Details object
 * and a map from menu item id to external code.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Sites;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    internal class PostingDetailBuilder
    {
        private readonly Renrotec.CacheManagement.ICacheManager _cacheManager;
        /// <summary>
        /// Keyed by menu item id. A missing key and a null value both produce item number 0.
        /// </summary>
        private readonly IDictionary<Guid, int?> _menuItemExternalCodes;

        public PostingDetailBuilder(PostingDetail postingDetail, IDictionary<Guid,int?> menuItemExternalCodes)
        {
            PostingDetail = postingDetail;
            _menuItemExternalCodes = menuItemExternalCodes;
        }

        public PostingDetail PostingDetail { get; private set; }

        /// <summary>
        /// A null user leaves the employee fields untouched.
        /// </summary>
        public void BuildUserDetail(User user)
        {
            if (user != null)
            {
                PostingDetail.EmployeeName = user.FullName;
                PostingDetail.EmployeeNumber = user.ExternalCode;
            }
        }

        public void BuildSiteLocationDetail(Site site, Location location)
        {
            if (site != null)
            {
                PostingDetail.OutletName = site.Name;
            }

            // TableNumber is set only when the location's text parses as an integer, so "12" sets
            // 12 and "A5" leaves it unchanged.
            int tableNumber;

            if (location != null && Int32.TryParse(location.TableNumber, out tableNumber))
            {
                PostingDetail.TableNumber = tableNumber;
            }
        }

        /// <summary>
        /// Unlike the other methods there is no null check, so check must be supplied. Each order
        /// item is appended, voided ones included, so a second call duplicates every line.
        /// </summary>
        public void BuildCheckDetails(Check check)
        {
            PostingDetail.GuestCount = check.NumberInParty;

            foreach (var orderItem in check.OrderItems)
            {
                var mappedExternalCode = 0;

                if (_menuItemExternalCodes.ContainsKey(orderItem.MenuItemId))
                {
                    var externalCode = _menuItemExternalCodes[orderItem.MenuItemId];

                    if (externalCode.HasValue)
                    {
                        mappedExternalCode = externalCode.Value;
                    }
                }

                // The int cast drops any fractional quantity, so 2.5 becomes 2.
                PostingDetail.PostingItemDetails.Add(new PostingItemDetail
                {
                    ItemName = orderItem.DisplayName,
                    ItemNumber = mappedExternalCode,
                    Quantity = (int) orderItem.Quantity,
                    SalesTotal = orderItem.ExtendedAdjustedPrice
                });
            }
        }
    }
}
