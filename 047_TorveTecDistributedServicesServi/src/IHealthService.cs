using System.ServiceModel;

namespace TorveTec.DistributedServices.ServiceHost
{
    [ServiceContract(Namespace = "http://schemas.vendor.example/2014/09/Station.Remote")]
    public interface IHealthService
    {
        [OperationContract]
        ServiceHealthResponse GetServiceHealth();

    }


}
