/*
 * Links a location to a printer by Guid, with an optional PreferenceOrder number that may be
 * absent.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class LocationPrinter
    {
        public Guid LocationPrinterId { get; set; }

        public Guid LocationId { get; set; }

        public Guid PrinterId { get; set; }

        public int? PreferenceOrder { get; set; }

        public virtual Printer Printer { get; set; }
    }
}
