/*
 * Expedite reason record: a Guid identifier and a text description.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class ExpediteReason
    {
        public Guid ExpediteReasonId { get; set; }

        public string Description { get; set; }
    }
}
