/*
 * A printer with its model, cash drawer and seat grouping flags, and an optional id of a printer
 * for duplicate receipts. FailoverPrinter entries rank alternates for a primary printer by
 * FailoverOrder.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a printer
    /// </summary>
    [DataContract]
    public class Printer
    {
        [DataMember]
        public System.Guid PrinterId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Disabled { get; set; }

        [DataMember]
        public bool HasCashRegister { get; set; }

        [DataMember]
        public PrinterModel PrinterModel { get; set; }

        [DataMember]
        public bool DualCashDrawer { get; set; }

        [DataMember]
        public bool GroupBySeatNumber { get; set; }

        /// <summary>
        /// Not a DataMember, so failover entries are not sent with the printer. This holds even
        /// though FailoverPrinter itself has no contract attributes.
        /// </summary>
        public List<FailoverPrinter> FailoverPrinters { get; set; }

        [DataMember]
        public bool CompulsoryCashDrawer { get; set; }

        [DataMember]
        public Guid? DuplicateReceiptPrinterId { get; set; }
    }

    public class FailoverPrinter
    {
        public Guid PrimaryPrinterId { get; set; }
        public string Name { get; set; }
        public int FailoverOrder { get; set; }
    }
}
