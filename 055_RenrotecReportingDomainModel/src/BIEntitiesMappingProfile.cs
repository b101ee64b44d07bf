/*
 * Registers AutoMapper maps that convert both DAL adjustment-reason shapes, by matching member
 * names, into one BI AdjustmentReason type.
 */
using AutoMapper;

namespace Renrotec.Reporting.Domain.Model {
    class BIEntitiesMappingProfile : Profile {
        protected override void Configure() {
            CreateMap<DAL.AdjustmentReason, CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentReason>();
            CreateMap<DAL.DTO.AdjustmentReason, CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentReason>();
        }
    }
}
