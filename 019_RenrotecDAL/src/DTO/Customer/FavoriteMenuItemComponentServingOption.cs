/*
 * Join object linking a favorite component to a favorite serving option, both by id and by
 * reference. The id setters keep each pair consistent in one direction: changing an id drops a
 * loaded reference whose own id differs from the new value. Setting a reference never changes the
 * stored id. No property has DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class FavoriteMenuItemComponentServingOption
    {
        public virtual System.Guid FavoriteMenuItemComponentServingOption1 { get; set; }

        private System.Guid _favoriteServingOptionId;
        /// <summary>
        /// Example: with FavoriteServingOption loaded with id A, assigning B clears the reference
        /// and stores B. Assigning the current value is ignored. A loaded reference whose id
        /// already equals the new value is kept.
        /// </summary>
        public virtual System.Guid FavoriteServingOptionId
        {
            get { return _favoriteServingOptionId; }
            set
            {
                if (_favoriteServingOptionId != value)
                {
                    if (this.FavoriteServingOption != null && this.FavoriteServingOption.FavoriteServingOptionId != value)
                    {
                        this.FavoriteServingOption = null;
                    }
                    _favoriteServingOptionId = value;
                }
            }
        }

        private System.Guid _favoriteComponentId;
        /// <summary>
        /// Follows the same rule for FavoriteComponent: a new id that differs from the loaded
        /// component's id sets the reference to null before the id is stored.
        /// </summary>
        public virtual System.Guid FavoriteComponentId
        {
            get { return _favoriteComponentId; }
            set
            {
                if (_favoriteComponentId != value)
                {
                    if (this.FavoriteComponent != null && this.FavoriteComponent.FavoriteComponentId != value)
                    {
                        this.FavoriteComponent = null;
                    }
                    _favoriteComponentId = value;
                }
            }
        }

        public virtual byte[] Timestamp { get; set; }

        private Renrotec.DAL.DTO.Customer.FavoriteComponent _favoriteComponent;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteComponent FavoriteComponent { get { return _favoriteComponent; } set { _favoriteComponent = value; } }

        private Renrotec.DAL.DTO.Customer.FavoriteServingOption _favoriteServingOption;
        public virtual Renrotec.DAL.DTO.Customer.FavoriteServingOption FavoriteServingOption { get { return _favoriteServingOption; } set { _favoriteServingOption = value; } }
        public FavoriteMenuItemComponentServingOption() {

        }
    }
}
