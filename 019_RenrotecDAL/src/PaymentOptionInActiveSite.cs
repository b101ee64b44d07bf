using System;
using Renrotec.Common;

namespace Renrotec.DAL
{
    /// <summary>
    /// Pairs a payment option with a site. Its own key is an integer, not a Guid like the other
    /// ids.
    /// </summary>
    public class PaymentOptionInActiveSite
    {
        public int PaymentOptionInActiveSiteId { get; set; }
        public Guid PaymentOptionId { get; set; }
        public Guid SiteId { get; set; }
    }
}
