/*
 * Stores a menu component with its category, an active flag, an optional time window and two
 * display orders. Under DataContractSerializer only the DataMember properties travel. The time
 * window, category id, external code and prep fields stay out of the contract.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [DataContract]
    [Serializable]
    public class Component : Entity
    {
        public Component()
        {
        }

        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Both ends are nullable, so a component may have no start time, no end time or neither.
        /// </summary>
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        public Guid ComponentCategoryId { get; set; }
        public int? ExternalCode { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        
        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int KitchenDisplayOrder { get; set; }
    }
}
