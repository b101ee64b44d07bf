// Stand-in for the MELVAVEL cloud back office: its unit of work over the host's tables.
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Payment;

namespace MELVAVEL.DAL.UnitOfWork
{
    public interface IMelvavelUnitOfWork
    {
        HostSet<Device> Devices { get; }
        HostSet<CoinDispenser> CoinDispensers { get; }
        HostSet<PaymentDevice> PaymentDevices { get; }
        HostSet<Scale> Scales { get; }
        HostSet<Scanner> Scanners { get; }
    }
}
