/*
 * Printer settings as a plain class of auto-properties: five bool flags, an optional
 * duplicate-receipt printer id and an optional model reference, with no serialization attributes.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    /// <summary>
    /// Printer of a site, with its model.
    /// </summary>
    public class Printer
    {
        public Guid PrinterId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Disabled { get; set; }

        public bool HasCashRegister { get; set; }

        public bool DualCashDrawer { get; set; }

        public bool CompulsoryCashDrawer { get; set; }

        public bool GroupBySeatNumber { get; set; }

        public Guid? DuplicateReceiptPrinterId { get; set; }

        /// <summary>
        /// Null when no model is set; nothing in this class keeps it in step with PrinterModel.
        /// </summary>
        public Guid? PrinterModelId { get; set; }

        public virtual PrinterModel PrinterModel { get; set; }
    }
}
