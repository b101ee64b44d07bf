/*
 * Describes one scheduled shift for a job: the shift date and its start and end times; it has no
 * serialization attributes.
 */
using System;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public class ShiftSchedule
    {
        public string JobName { get; set; }
        public DateTime ShiftDate { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
    }
}
