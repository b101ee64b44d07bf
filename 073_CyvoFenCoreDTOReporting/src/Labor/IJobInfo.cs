/*
 * Identifies a job by a Guid and gives its name.
 */
using System;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IJobInfo
    {
        Guid JobId { get; set; }
        string JobName { get; set; }
    }
}
