/*
 * Stored row for one printer, with plain settable fields and no logic; its two nullable ids let a
 * printer exist without a model or a duplicate receipt printer.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Printer of the site, with its model and cash drawer options.
    /// </summary>
    public class Printer : Entity
    {
        public Guid PrinterId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// A null value means no PrinterModel row is linked to this printer.
        /// </summary>
        public Guid? PrinterModelId { get; set; }
        public bool HasCashRegister { get; set; }
        public bool DualCashDrawer { get; set; }
        public bool GroupBySeatNumber { get; set; }
        public bool CompulsoryCashDrawer { get; set; }
        public Guid? DuplicateReceiptPrinterId { get; set; }
    }
}
