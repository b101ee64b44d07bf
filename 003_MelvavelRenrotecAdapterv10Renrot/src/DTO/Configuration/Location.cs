/*
 * Location record holding a table number as text, availability and active flags, and
 * pre-authorization rules for cards and for cash. It also holds print-after flags for send, pay
 * and finalize. It belongs to an Area by AreaId and may name a default order type by
 * DefaultOrderTypeId, alongside a single OrderType navigation property and an OrderTypes
 * collection.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;

    public class Location
    {
        /// <summary>
        /// Only LocationPrinters is created here; OrderTypes and Devices stay null until assigned.
        /// </summary>
        public Location()
        {
            LocationPrinters = new List<LocationPrinter>();
        }

        [Key]
        public Guid LocationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string TableNumber { get; set; }

        public bool Available { get; set; }

        public Guid AreaId { get; set; }

        public bool IsPreAuthorizationRequired { get; set; }

        public int? ExternalCode { get; set; }

        public Guid? DefaultOrderTypeId { get; set; }

        public bool IsCashPreAuthorizationRequired { get; set; }

        public bool PrintAfterSend { get; set; }
        public bool PrintAfterPay { get; set; }
        public bool PrintAfterFinalize { get; set; }

        public bool IsActive { get; set; }

        public virtual Area Area { get; set; }

        public virtual ICollection<OrderType> OrderTypes { get; set; }

        public virtual ICollection<LocationPrinter> LocationPrinters { get; set; }

        public virtual OrderType OrderType { get; set; }

        public virtual ICollection<Device> Devices { get; set; }

    }
}
