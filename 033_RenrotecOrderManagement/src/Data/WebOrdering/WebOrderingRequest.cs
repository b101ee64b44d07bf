/*
 * Envelope for a request: a correlation id, type name, optional transaction reference and untyped
 * data, scoped to a site, with IsCompressed and IsServiceBusBound flags.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public sealed class WebOrderingRequest
    {
        public Guid CorrelationId { get; set; }

        public string Type { get; set; }

        public int? TransactionReference { get; set; }

        public bool Success { get; set; }

        public object Data { get; set; }

        public bool IsServiceBusBound { get; set; }

        public Guid SiteId { get; set; }

        public bool IsCompressed { get; set; }
    }
}
