/*
 * Holds a location's settings as a serializable data contract, with the list of order types it
 * allows. Every property of Location is a DataMember. AllowedOrderTypes wraps a plain string list
 * behind ICompositeEntity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
	public class Location
	{
        [DataMember]
		public Guid LocationId { get; set; }
        [DataMember]
	    public string Name { get; set; }
        [DataMember]
	    public string Description { get; set; }
        [DataMember]
	    public string TableNumber { get; set; }
        [DataMember]
	    public Guid AreaId { get; set; }
        [DataMember]
	    public bool IsPreAuthorizationRequired { get; set; }
        /// <summary>
        /// This is nullable, so a location can have no external code.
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
	    public bool IsActive { get; set; }
        [DataMember]
	    public Guid DefaultPrinterId { get; set; }
        /// <summary>
        /// The default order type is nullable, while DefaultOperationMode always holds an int, 0
        /// when unset.
        /// </summary>
        [DataMember]
	    public int? DefaultOrderType { get; set; }
        [DataMember]
	    public int DefaultOperationMode { get; set; }
        /// <summary>
        /// This has no initializer, so it stays null until a caller sets it.
        /// </summary>
        [DataMember]
	    public AllowedOrderTypes AllowedOrderTypes { get; set; }
	}

    /// <summary>
    /// Order types are plain strings; the list starts empty, and SetList stores the caller's list
    /// reference.
    /// </summary>
    public class AllowedOrderTypes : ICompositeEntity<string>
    {
        public AllowedOrderTypes()
        {
            OrderType = new List<string>();
        }

        public void SetList(List<string> l)
        {
            OrderType = l;
        }

        public List<string> OrderType { get; set; }
    }

}
