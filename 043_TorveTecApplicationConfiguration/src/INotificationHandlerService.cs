/*
 * Declares a WCF contract whose only operation, a one-way Save, takes a Notification and sends
 * nothing back.
 */
using System.ServiceModel;

namespace TorveTec.Application.ConfigurationChangeManager.Data
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public interface INotificationHandlerService
    {
        [OperationContract(IsOneWay = true)]
        void Save(Notification notification);
    }
}
