/*
 * Pairs a JobId with an AreaId as a plain link record.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class JobAreaAccess
    {
        public Guid JobId { get; set; }

        public Guid AreaId { get; set; }
    }
}
