/*
 * Groups user and manager break job id lists with break settings; with no constructor, all three
 * lists start null.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.DTO.Configuration
{
    public class BreakConfiguration
    {
        public List<Guid> BreakUserJobs { get; set; }
        public List<Guid> BreakManagerJobs { get; set; }
        public List<BreakSettings> BreakSettingsList { get; set; }
    }
}
