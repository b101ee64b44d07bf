using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Printer model with the escape sequences sent to it.
    /// </summary>
    public class PrinterModel : Entity
    {
        public Guid PrinterModelId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Manufacturer { get; set; }
        public string EscapeSequence { get; set; }
        public string EscapeSequence2 { get; set; }
    }
}
