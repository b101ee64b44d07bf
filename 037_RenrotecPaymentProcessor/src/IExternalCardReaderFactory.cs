/*
 * Looks up a device's reader, wrapped in Maybe so none may be found.
 */
using Renrotec.DAL.DTO.Configuration;
using CyvoFen.Toolbox;

namespace Renrotec.PaymentProcessor
{
    public interface IExternalCardReaderFactory
    {
        Maybe<IExternalCardReader> GetCardReaderForDevice(Device device);
    }
}
