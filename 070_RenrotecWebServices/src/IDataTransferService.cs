/*
 * Service contract with one operation, Upload, which accepts a DataPackage and returns nothing.
 */
namespace Renrotec.WebServices
{
    using System.ServiceModel;

    [ServiceContract(Namespace = "http://www.posvendor.example/2012/September/Renrotec.WebServices")]
    public interface IDataTransferService
    {
        [OperationContract]
        void Upload(DataPackage package);
    }
}
