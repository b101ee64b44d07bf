/*
 * Mirrors the add-payment request and adds a success flag; the check may be named by id or by
 * number.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddPaymentResponse
    {
        public Guid? CheckId { get; set; }

        public int? CheckNumber { get; set; }

        public WebOrderingPayment Payment { get; set; }

        public bool Succeeded { get; set; }
    }
}
