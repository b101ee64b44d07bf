/*
 * Keeps two sets of adjustment reason ids, reasons not counted in sales and tax-exempt reasons,
 * and exposes them as read-only collections. The default constructor leaves both empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvoFen.Reporting.BI.Classes
{
    internal class AdjustmentReasons
    {
        private List<Guid> _notInSalesIds;

        private List<Guid> _taxExemptIds;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AdjustmentReasons()
        {
            _notInSalesIds = new List<Guid>();
            _taxExemptIds = new List<Guid>();
        }

        /// <summary>
        /// Constructor to set internal collections based on param overrides.
        /// </summary>
        public AdjustmentReasons(IReadOnlyCollection<Guid> notInSalesIds, IReadOnlyCollection<Guid> taxExemptIds)
        {
            // ToList builds new lists, so later changes to the caller's collections do not show
            // here; a null argument throws ArgumentNullException.
            _notInSalesIds = notInSalesIds.ToList();
            _taxExemptIds = taxExemptIds.ToList();
        }


        // Properties
        public IReadOnlyCollection<Guid> TaxExemptIds
        {
            get { return _taxExemptIds; }
        }
        public IReadOnlyCollection<Guid> NotInSalesIds
        {
            get { return _notInSalesIds; }
        }
    }
}
