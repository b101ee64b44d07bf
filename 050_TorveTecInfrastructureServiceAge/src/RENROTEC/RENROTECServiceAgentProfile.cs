using AutoMapper;
using Renrotec.DAL.DTO.Configuration;

namespace TorveTec.Infrastructure.ServiceAgent.RENROTEC
{
    /// <summary>
    /// Maps the POS server's answers to the service agent's own types.
    /// </summary>
    public class RENROTECServiceAgentProfile : Profile
    {
        protected override void Configure()
        {
            Mapper.CreateMap<Setting, RENROTECSystemSetting>();
        }
    }
}
