/*
 * Data contract holding one customer's favorite menu items and favorite groups, with both lists
 * created empty by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class CustomerFavorite
    {
        private List<FavoriteMenuItem> _favoriteMenuItems;
        private List<FavoriteGroup> _favoriteGroup;

        public CustomerFavorite()
        {
            _favoriteMenuItems = new List<FavoriteMenuItem>();
            _favoriteGroup = new List<FavoriteGroup>();
        }

        [DataMember]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// The setter accepts any list, including null, so the empty list from the constructor is
        /// not guaranteed to remain.
        /// </summary>
        [DataMember]
        public List<FavoriteMenuItem> FavoriteMenuItems
        {
            get { return _favoriteMenuItems; }
            set { _favoriteMenuItems = value; }
        }

        [DataMember]
        public List<FavoriteGroup> FavoriteGroups
        {
            get { return _favoriteGroup; }
            set { _favoriteGroup = value; }
        }
    }
}
