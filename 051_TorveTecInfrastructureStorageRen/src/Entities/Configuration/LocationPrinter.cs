/*
 * Join row linking a Location to a Printer, with an optional PreferenceOrder value stored
 * alongside the pair.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class LocationPrinter : Entity
    {
        public Guid LocationPrinterId { get; set; }
        public Guid LocationId { get; set; }
        public Guid PrinterId { get; set; }
        public int? PreferenceOrder { get; set; }
    }
}
