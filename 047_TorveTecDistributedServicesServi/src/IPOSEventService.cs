using System.ServiceModel;

namespace TorveTec.DistributedServices.ServiceHost
{
    [ServiceContract]
    public interface IPOSEventService
    {
        [OperationContract(IsOneWay=true)]
        void EndOfDayComplete();

        [OperationContract(IsOneWay = true)]
        void RegisterBackupServer();

    }

    public enum InstanceRedundancyMode { Primary = 1, Backup = 2 };
}
