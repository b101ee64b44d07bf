using AutoMapper;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.Reporting.Infrastructure.ServiceAgent.RENROTEC;

namespace Renrotec.Reporting.DistributedServices.ServiceHost
{
    /// <summary>
    /// The reporting host: opens ReportHandlerService and HealthService at the endpoints of the
    /// application configuration.
    /// </summary>
    public partial class Service
    {
        /// <summary>
        /// Maps what the order-entry server answers to the reporting service's own types.
        /// </summary>
        public static IMapper ReportingServiceMapper { get; } = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<Setting, RENROTECSystemSetting>();
        }).CreateMapper();
    }
}
