/*
 * Payment device record: BaseComPortDevice plus its own Guid identifier.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class PaymentDevice : BaseComPortDevice
    {
        public Guid PaymentDeviceId { get; set; }
    }
}
