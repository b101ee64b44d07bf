using System.ServiceModel;

// The attributes in this file are needed for reflection and to plugin as a WCF service.


namespace CyvoFen.Scheduler
{
    /// <summary>
    /// Interface that defines contract scheduler provides.  
    /// </summary>
    [ServiceContract(Namespace = Constants.DATACONTRACT_NAMESPACE)]
    public interface IHealthService
    {
        /// <summary>
        /// Provides information about the health of the service.  
        /// </summary>
        /// <returns>Returns a ServiceHealth object</returns>
        [OperationContract]
        ServiceHealth GetServiceHealth();
    }
}
