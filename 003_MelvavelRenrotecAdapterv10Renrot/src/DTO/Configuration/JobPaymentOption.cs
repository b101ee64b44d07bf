/*
 * Links a job to a payment option by their two Guid keys alone.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class JobPaymentOption
    {
        public Guid JobId { get; set; }

        public Guid PaymentOptionId { get; set; }
    }
}
