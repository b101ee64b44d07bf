/*
 * Entity for a printer model row with a required name capped at 50 characters, referenced by
 * Printer rows through their nullable PrinterModelId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class PrinterModel
    {
        public PrinterModel()
        {
            // An empty set keeps Printers non-null on a new model.
            this.Printers = new HashSet<Printer>();
        }

        public System.Guid PrinterModelId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [StringLength(500)]
        public string Description { get; set; }

        [StringLength(200)]
        public string Manufacturer { get; set; }

        /// <summary>
        /// The two escape sequence fields are optional strings capped at 1000 characters each.
        /// </summary>
        [StringLength(1000)]
        public string EscapeSequence { get; set; }

        [StringLength(1000)]
        public string EscapeSequence2 { get; set; }

        public virtual ICollection<Printer> Printers { get; set; }
    }
}
