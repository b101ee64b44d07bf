using System;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.Reporting.DistributedServices.ServiceHost.Configuration;
using Renrotec.Reporting.Domain.Model;
using Renrotec.Reports.DataAccessor;
using Xunit;

namespace Backend.Tests
{
    public class ReportServiceTests
    {
        [Fact]
        public void PaidoutReasonNames_AreReadFromTheConfigurationDatabaseOnEveryCall()
        {
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var configuration = new DALConfigurationData(ReportAggregate.Mapper);
            var bread = Guid.NewGuid();
            var change = Guid.NewGuid();
            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = bread, Name = "Bread" }, Guid.Empty);
            }
            Assert.Equal("Bread", configuration.PaidoutReasonNamesById[bread]);

            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = change, Name = "Change" }, Guid.Empty);
            }
            Assert.Equal("Change", configuration.PaidoutReasonNamesById[change]);
        }

        [Fact]
        public void Cashouts_RejectsAReversedDateRangeWithoutCallingTheService()
        {
            Assert.Throws<FaultException<RenrotecReportingInvalidDateParameters>>(() => Cashouts.GetCashoutsByBusinessDates(new DateTime(2001, 1, 2), new DateTime(2001, 1, 1)));
        }
    }
}
