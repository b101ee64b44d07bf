using System;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Reports.DataAccessor;
using Xunit;

namespace Backend.Tests
{
    public class ReportServiceTests
    {
        [Fact]
        public void Cashouts_RejectsAReversedDateRangeWithoutCallingTheService()
        {
            Assert.Throws<FaultException<RenrotecReportingInvalidDateParameters>>(() => Cashouts.GetCashoutsByBusinessDates(new DateTime(2001, 1, 2), new DateTime(2001, 1, 1)));
        }
    }
}
