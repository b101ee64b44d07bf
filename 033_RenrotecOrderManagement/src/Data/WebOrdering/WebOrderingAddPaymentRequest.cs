/*
 * Request to add one payment to a check, named by a nullable id or a nullable number.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddPaymentRequest
    {
        public Guid? CheckId { get; set; }

        public int? CheckNumber { get; set; }

        public WebOrderingPayment Payment { get; set; }
    }
}
