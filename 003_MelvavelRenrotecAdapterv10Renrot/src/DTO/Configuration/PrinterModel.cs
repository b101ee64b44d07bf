namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    /// <summary>
    /// Printer model with the escape sequences sent to its printers.
    /// </summary>
    public class PrinterModel
    {
        public Guid PrinterModelId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Manufacturer { get; set; }

        public string EscapeSequence { get; set; }

        public string EscapeSequence2 { get; set; }
    }
}
