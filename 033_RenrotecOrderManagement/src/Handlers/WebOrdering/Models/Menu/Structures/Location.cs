/*
 * A location within an area, with active and training flags, pre-authorization and guest-id
 * requirements, and print triggers.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Location
    {
        public Guid AreaId { get; set; }
        public int DefaultOperationMode { get; set; }
        /// <summary>
        /// Nullable, unlike DefaultOperationMode, so a missing order type stays null instead of 0.
        /// </summary>
        public int? DefaultOrderType { get; set; }
        public Guid DefaultPrinterId { get; set; }
        public string Description { get; set; }
        public int? ExternalCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsCashPreAuthorizationRequired { get; set; }
        public bool IsGuestIdentifierRequired { get; set; }
        public bool IsPreAuthorizationRequired { get; set; }
        public bool IsTraining { get; set; }
        public Guid LocationId { get; set; }
        public string Name { get; set; }
        public bool PrintAfterFinalize { get; set; }
        public bool PrintAfterPay { get; set; }
        public bool PrintAfterSend { get; set; }
        /// <summary>
        /// Kept as text, so a value such as "12A" survives.
        /// </summary>
        public string TableNumber { get; set; }
    }
}
