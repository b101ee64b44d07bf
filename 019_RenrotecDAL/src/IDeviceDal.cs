/*
 * Device data access: a device by id, plus payment devices singly by device id, as a list, or by a
 * nullable payment device id.
 */
using System;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
    public interface IDeviceDal
    {
        Device SelectRecordById(System.Guid id);

        Renrotec.DAL.DTO.Interface.IPaymentDevice GetPaymentDevice(System.Guid deviceId);
        System.Collections.Generic.List<Renrotec.DAL.DTO.Interface.IPaymentDevice> GetPaymentDevices();
        Renrotec.DAL.DTO.Interface.IPaymentDevice GetPaymentDeviceById(Guid? PaymentDeviceId);


    }
}
