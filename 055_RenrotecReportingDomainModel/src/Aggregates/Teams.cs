/*
 * Builds per-team recap data for a date range by passing its injected configuration and sales data
 * sources to a shared recap routine. The class holds no state beyond those two references.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Renrotec.DAL.DTO.Teams;
using log4net;
using CyvoFen.Core.DTO.Reporting.Teams;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    public class Teams
    {
        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Teams(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate)
        {
            // A new empty Team list is supplied as the last argument on each call.
            return Shared.GetTeamRecapForAllTeams(startDate, endDate, _configuration, _salesData, new List<Team>());
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
