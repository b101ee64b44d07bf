/*
 * Data contracts for locations in two shapes, plus their array wrappers. Location and
 * LocationSemiCompressed share every scalar member, and only the full form carries
 * AllowedOrderTypes. DataDefinitions.Locations uses the semi-compressed wrapper, so per-location
 * order types do not travel in that feed, while DataDefinitions.OrderTypes carries name-number
 * pairs at the top level.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    /// <summary>
    /// Full location; a scalar added here and meant for the definitions feed also has to go into
    /// LocationSemiCompressed, which DataDefinitions uses.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Location
    {
        /// <summary>
        /// Same key name as AreaDayPartMenu.AreaId.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid AreaId { get; set; }
        /// <summary>
        /// DefaultOperationMode is a plain int, so an absent value reads as 0, while
        /// DefaultOrderType is nullable and stays null when not sent.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int DefaultOperationMode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? DefaultOrderType { get; set; }
        /// <summary>
        /// Plain Guid, so it has no null state, unlike the nullable members.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid DefaultPrinterId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsCashPreAuthorizationRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsGuestIdentifierRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsPreAuthorizationRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsTraining { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid LocationId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterFinalize { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterPay { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterSend { get; set; }
        /// <summary>
        /// Table number is text, not a number, so values such as leading zeros keep their form.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string TableNumber { get; set; }


        /// <summary>
        /// Array of OrderType objects, a different shape from the name-number pairs in
        /// DataDefinitions.OrderTypes.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public OrderType[] AllowedOrderTypes { get; set; }
    }

    /// <summary>
    /// Same scalar members and names as Location, so both read the same fields; only
    /// AllowedOrderTypes is absent.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class LocationSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid AreaId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int DefaultOperationMode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? DefaultOrderType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid DefaultPrinterId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsCashPreAuthorizationRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsGuestIdentifierRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsPreAuthorizationRequired { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsTraining { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid LocationId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterFinalize { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterPay { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool PrintAfterSend { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TableNumber { get; set; }
    }

    /// <summary>
    /// Array wrappers that nest each location list one level under the member name Location.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Locations
    {
        [System.Runtime.Serialization.DataMember]
        public Location[] Location { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class LocationsSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public LocationSemiCompressed[] Location { get; set; }
    }
}
