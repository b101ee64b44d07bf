/*
 * Contract for the guest-facing details of a receipt: site address and phone, lists of marketing
 * header and footer messages, and suggested gratuity values with their heading text.
 */
using System.Collections.Generic;

namespace Renrotec.PrintEngine.HTMLReport
{
    public interface IGuestFacingReceipt
    {
         string Address1 { get; set; }

         string Address2 { get; set; }

         string City { get; set; }

         string State { get; set; }

         string Zip { get; set; }

         string PhoneNumber { get; set; }

         List<string> MarketingHeaderMessages { get; set; }

         List<string> MarketingFooterMessages { get; set; }

         List<decimal> SuggestedGratuities { get; set; }

         string SuggestedGratuityText { get; set; }
    }
}
