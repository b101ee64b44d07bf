/*
 * Registers AutoMapper maps between storage entities, the application's Data models and the
 * unqualified DataPackage type brought in by this file's usings. Configure calls Mapper.Initialize
 * with three profiles, so it has to run before any mapping. Each profile's Configure then declares
 * its own maps. Data packages and notifications map in both directions, and the payload collection
 * is renamed between NotificationPayloads and PayloadInfos.
 */
using AutoMapper;
using TorveTec.Domain.Model.Aggregates.DataPackageAggregate;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;

namespace TorveTec.Application.ConfigurationChangeManager.Profiles
{
    using TorveTec = TorveTec.Infrastructure.Storage.TorveTec;

    public class AutoMapperConfiguration
    {
        public static void Configure()
        {
            Mapper.Initialize(x =>
            {
                x.AddProfile<DataPackageProfile>();
                x.AddProfile<NotificationProfile>();
                x.AddProfile<RENROTECServiceAgentProfile>();
            });
        }
    }

    internal class DataPackageProfile : Profile
    {
        protected override void Configure()
        {
            // TorveTec here is the alias for the storage namespace, so Entities refers to its
            // storage entity types.
            Mapper.CreateMap<TorveTec.Entities.DataPackage, Data.DataPackage>();

            Mapper.CreateMap<Data.DataPackage, TorveTec.Entities.DataPackage>();

            Mapper.CreateMap<DataPackage, TorveTec.Entities.DataPackage>();
            Mapper.CreateMap<TorveTec.Entities.DataPackage, DataPackage>();
        }
    }

    internal class NotificationProfile : Profile
    {
        protected override void Configure()
        {
            // Source to destination
            Mapper.CreateMap<TorveTec.Entities.Notification, Data.Notification>()
                .ForMember(d=>d.PayloadInfos, opt=>opt.MapFrom(s=>s.NotificationPayloads));
            // The PayloadInfos member mapping above relies on this element map to convert each
            // payload in the collection.
            Mapper.CreateMap<TorveTec.Entities.NotificationPayload, Data.PayloadInfo>();

            // Destination to source
            Mapper.CreateMap<Data.Notification, TorveTec.Entities.Notification>()
                .ForMember(d => d.NotificationPayloads, opt => opt.MapFrom(s => s.PayloadInfos));
            Mapper.CreateMap<Data.PayloadInfo, TorveTec.Entities.NotificationPayload>();
        }
    }
}
