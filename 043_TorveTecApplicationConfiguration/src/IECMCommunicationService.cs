/*
 * Declares a WCF contract with two request-reply operations: registering a device from a
 * registration id and code, which returns a Guid, and getting a string token for a user id.
 */
using System;
using System.ServiceModel;

namespace TorveTec.Application.ConfigurationChangeManager.Data
{
    [ServiceContract(Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public interface IECMCommunicationService
    {
        [OperationContract]
        Guid RegisterNewDevice(Guid registrationId, string deviceCode);

        [OperationContract]
        string GetDispatchToken(Guid userId);
    }
}
