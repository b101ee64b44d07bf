/*
 * Entity for a printer row with an optional link to a PrinterModel, a raw duplicate receipt
 * printer key, and collections for locations, sites, drawers and failover pairings.
 * PrinterFailoverPrinters and FailoverPrintersToPrinters both hold PrinterFailoverPrinter rows,
 * which reference Printer twice, once through PrinterId and once through FailoverPrinterId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class Printer
    {
        /// <summary>
        /// All five collections start empty so a new printer can be built up before saving.
        /// </summary>
        public Printer()
        {
            this.LocationPrinters = new HashSet<LocationPrinter>();
            this.PrinterFailoverPrinters = new HashSet<PrinterFailoverPrinter>();
            this.FailoverPrintersToPrinters = new HashSet<PrinterFailoverPrinter>();
            this.Sites = new HashSet<Site>();
            this.Drawers = new HashSet<Drawer>();
        }

        public System.Guid PrinterId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// Plain flags, each stored as a non-nullable bool, so every printer row has a value for
        /// each of them.
        /// </summary>
        public bool Disabled { get; set; }
        /// <summary>
        /// Nullable, so a printer may exist without a model.
        /// </summary>
        public Nullable<System.Guid> PrinterModelId { get; set; }
        public bool HasCashRegister { get; set; }
        public bool DualCashDrawer { get; set; }
        public bool GroupBySeatNumber { get; set; }
        public bool CompulsoryCashDrawer { get; set; }
        /// <summary>
        /// A nullable Guid with no navigation property here, so it is only a raw key.
        /// </summary>
        public Nullable<System.Guid> DuplicateReceiptPrinterId { get; set; }

        public virtual ICollection<LocationPrinter> LocationPrinters { get; set; }
        public virtual ICollection<PrinterFailoverPrinter> PrinterFailoverPrinters { get; set; }
        public virtual ICollection<PrinterFailoverPrinter> FailoverPrintersToPrinters { get; set; }
        public virtual PrinterModel PrinterModel { get; set; }
        public virtual ICollection<Site> Sites { get; set; }
        public virtual ICollection<Drawer> Drawers { get; set; }
    }
}
