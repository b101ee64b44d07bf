using System.ServiceModel;
using System.ServiceModel.Channels;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.Reporting.Application.Interface;

namespace Renrotec.WebServices.ReportingService
{
    /// <summary>
    /// Client of the reporting service (053 ReportHandlerService) at the address the local service
    /// settings give (http://localhost:8181/Renrotec.Reporting/ReportHandlerService/ReportHandlerService
    /// unless set).
    /// </summary>
    internal class WcfReportingServiceClient : ClientBase<IReportHandlerService>
    {
        private WcfReportingServiceClient(Binding binding, EndpointAddress address)
            : base(binding, address)
        {
        }

        public static WcfReportingServiceClient Construct()
        {
            return new WcfReportingServiceClient(
                BindingFactory.CreateBasicHttpBinding(),
                new EndpointAddress(LocalServiceSettings.RenrotecReportingReportHandlerServiceUrl));
        }
    }
}
