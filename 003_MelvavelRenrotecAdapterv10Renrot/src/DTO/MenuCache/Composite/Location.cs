/*
 * Serializable data contracts for locations. Locations wraps a list of Location. Each Location
 * carries ids for itself, its area and its type, flags for printing and authorization, and
 * defaults for printer, order type and operation mode. It also holds an AllowedOrderTypes list of
 * order type strings. Locations and AllowedOrderTypes both implement ICompositeEntity through
 * SetList, which swaps in the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class Locations : ICompositeEntity<Location>
    {

        public Locations()
        {
            Location = new List<Location>();
        }

        /// <summary>
        /// Stores the given list reference directly, with no copy. A null argument is stored as
        /// null.
        /// </summary>
        public void SetList(System.Collections.Generic.List<Location> list)
        {
            this.Location = list;
        }

        [DataMember]
        public System.Collections.Generic.List<Location> Location { get; set; }
    }

    [DataContract]
    [Serializable]
    public class Location
    {
        [DataMember]
        public System.Guid LocationId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string TableNumber { get; set; }
        [DataMember]
        public System.Guid AreaId { get; set; }
        [DataMember]
        public bool IsPreAuthorizationRequired { get; set; }
        /// <summary>
        /// Nullable, so a location without an external code is written as nil rather than zero.
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }
        [DataMember]
        public bool IsCashPreAuthorizationRequired { get; set; }
        [DataMember]
        public bool PrintAfterSend { get; set; }
        [DataMember]
        public bool PrintAfterPay { get; set; }
        [DataMember]
        public bool PrintAfterFinalize { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public bool IsTraining { get; set; }
        [DataMember]
        public System.Guid DefaultPrinterId { get; set; }
        /// <summary>
        /// Nullable while DefaultOperationMode is not, so only the order type default can be
        /// absent.
        /// </summary>
        [DataMember]
        public int? DefaultOrderType { get; set; }
        [DataMember]
        public int DefaultOperationMode { get; set; }
        [DataMember]
        public bool IsGuestIdentifierRequired { get; set; }
        [DataMember]
        public string LocationTypeEnumName { get; set; }
        [DataMember]
        public System.Guid LocationTypeId { get; set; }


        /// <summary>
        /// Location has no constructor, so this is null until it is assigned or deserialized.
        /// </summary>
        [DataMember]
        public AllowedOrderTypes AllowedOrderTypes { get; set; }

    }

    [DataContract]
    [Serializable]
    public class AllowedOrderTypes : ICompositeEntity<string>
    {
        public AllowedOrderTypes()
        {
            OrderType = new List<string>();
        }

        /// <summary>
        /// Replaces the order type list with the given reference as the
        /// ICompositeEntity&lt;string&gt; member. Nothing is copied.
        /// </summary>
        public void SetList(System.Collections.Generic.List<string> l)
        {
            OrderType = l;
        }

        [DataMember]
        public System.Collections.Generic.List<string> OrderType { get; set; }
    }
}
