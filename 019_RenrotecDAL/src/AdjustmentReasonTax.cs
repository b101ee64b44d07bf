/*
 * Link row pairing an adjustment reason with a tax by Guid keys only. It has no navigation
 * properties, so the related rows are fetched by these ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Tax linked to an adjustment reason.
    /// </summary>
    public class AdjustmentReasonTax
    {
        public System.Guid AdjustmentReasonTaxId { get; set; }
        public System.Guid AdjustmentReasonId { get; set; }
        public System.Guid TaxId { get; set; }
    }
}
