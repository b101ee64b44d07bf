/*
 * Declares a WCF contract, with an explicit XML namespace, for reporting the health of the service
 * and of WOAPI and for restarting that connection. It carries no WebInvoke attributes.
 */
#region

using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.WebServices.Data;

#endregion

namespace Renrotec.WebServices
{
    [ServiceContract(Namespace = "http://schemas.pos-vendor.example/2014/09/CyvoFen.OrderEntry")]
    public interface IHealthService
    {
        [OperationContract]
        ServiceHealthResponse GetServiceHealth();

        [OperationContract]
        ServiceHealthResponse GetWOAPIHealth();

        [OperationContract]
        void RestartWOAPIConnection();
    }
}
