/*
 * Describes which cash drawers belong to which devices and which users are attached to each
 * drawer. `DrawerAssignments` holds a list of `DeviceDrawer`, each holds `CashDrawer` entries, and
 * each drawer lists its `DrawerUser` entries. Constructors create the lists, so code that builds
 * the tree can add to them at once. `DrawerAssignmentResponse` wraps any result in an untyped
 * `Data` member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Drawer
{
	/// <summary>
	/// Device and associated drawers
	/// </summary>
	[Serializable]
    [DataContract]
	public class DeviceDrawer
	{
        /// <summary>
        /// The list exists after `new`, but deserialization skips constructors, so a payload
        /// without the element leaves `CashDrawers` null.
        /// </summary>
        public DeviceDrawer()
        {
            CashDrawers = new List<CashDrawer>();
        }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public List<CashDrawer> CashDrawers { get; set; }
    }

    /// <summary>
    /// Cash drawer for a device
    /// </summary>
    [Serializable]
    [DataContract]
    public class CashDrawer
    {
        public CashDrawer()
        {
            DrawerUsers = new List<DrawerUser>();
        }

        [DataMember]
        public Guid DrawerId { get; set; }

        [DataMember]
        public string DrawerName { get; set; }

        [DataMember]
        public int DrawerNumber { get; set; }

        [DataMember]
        public List<DrawerUser> DrawerUsers { get; set; }

        [DataMember]
        public decimal DrawerCashAmount { get; set; }

        [DataMember]
        public decimal DrawerStartingBankAmount { get; set; }

        /// <summary>
        /// The limit flag is stored as given. Nothing here compares it with `DrawerCashAmount`.
        /// </summary>
        [DataMember]
        public bool IsDrawerCashLimitReached { get; set; }
    }

    /// <summary>
    /// cash drawers and corresponding devices
    /// </summary>
    [Serializable]
    [DataContract]
    public class DrawerAssignments
    {
        public DrawerAssignments()
        {
            DeviceDrawers = new List<DeviceDrawer>();
        }

        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public List<DeviceDrawer> DeviceDrawers { get; set; }
    }

    /// <summary>
    /// User attached to a cash drawer
    /// </summary>
    [Serializable]
    [DataContract]
    public class DrawerUser
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserFullName { get; set; }
    }

    /// <summary>
    /// drawer assignment service response
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(List<DrawerUser>))]
    [KnownType(typeof(List<DeviceDrawer>))]
    [KnownType(typeof(CashDrawer))]
    [KnownType(typeof(Renrotec.PrintEngine.PrintManagement.PrinterAPIs.CashDrawerCashLimitStatus))]
    public class DrawerAssignmentResponse
    {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// `Data` is typed `object`, so `DataContractSerializer` can only write runtime types
        /// listed in the `KnownType` attributes above or types it already knows. Any other type
        /// placed here makes serialization fail.
        /// </summary>
        [DataMember]
        public object Data { get; set; }

    }
}
