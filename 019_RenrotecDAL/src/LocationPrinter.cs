/*
 * Join row pairing a Location with a Printer, with an optional PreferenceOrder for ranking the
 * printers of a location; null leaves the pair unranked.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class LocationPrinter
    {
        public LocationPrinter()
        {
        }
        public System.Guid LocationPrinterId { get; set; }
        public System.Guid LocationId { get; set; }
        public System.Guid PrinterId { get; set; }
        public Nullable<int> PreferenceOrder { get; set; }
        public virtual Location Location { get; set; }
        public virtual Printer Printer { get; set; }
    }
}
