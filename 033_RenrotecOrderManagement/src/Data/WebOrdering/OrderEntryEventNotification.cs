/*
 * A named event for a site, with an untyped argument payload of any shape.
 */
using System;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class OrderEntryEventNotification
    {
        public string Name { get; set; }
        public Guid SiteId { get; set; }
        public object Arguments { get; set; }
    }
}
