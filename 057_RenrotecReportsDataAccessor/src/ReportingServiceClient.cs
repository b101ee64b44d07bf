/*
 * WCF client for IReportHandlerService, using the default endpoint from the application's
 * configuration.
 */
using Renrotec.Reporting.Application.Interface;

namespace Renrotec.Reports.DataAccessor
{
    public class ReportingServiceClient : System.ServiceModel.ClientBase<IReportHandlerService>
    {
        #region Constructor
        public ReportingServiceClient() { }
        #endregion
    }
}
