/*
 * A pay rate paired with the date it takes effect; nothing here orders or checks these dates.
 */
using System;

namespace CyvoFen.Reporting.BI.DTO.Labor
{
    public class PayRate
    {
        public DateTime ActivationDate { get; set; }
        public decimal Rate { get; set; }
    }
}
