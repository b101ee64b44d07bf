namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.DataDistributionService {
    using System;
    using System.ServiceModel;
    using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data;
    using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;


    /// <summary>
    /// The MELVAVEL cloud service that hands out notification payloads, takes their status and
    /// registers devices of a site.
    /// </summary>
    [ServiceContract(Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL", ConfigurationName="MELVAVELCloud.DataDistributionService.IDataDistributionService")]
    public interface IDataDistributionService {

        [OperationContract]
        byte[] GetPackage(Guid siteId, Guid payloadId, DataTypes dataType);

        [OperationContract]
        void SendPackageStatus(Guid siteId, NotificationStatus status);

        [OperationContract]
        RegisteredDevice RegisterNewDevice(Guid siteId, Guid registrationId, string deviceCode);
    }

    public partial class DataDistributionServiceClient : ClientBase<IDataDistributionService>, IDataDistributionService {

        public DataDistributionServiceClient() {
        }

        public DataDistributionServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public byte[] GetPackage(Guid siteId, Guid payloadId, DataTypes dataType) {
            return base.Channel.GetPackage(siteId, payloadId, dataType);
        }

        public void SendPackageStatus(Guid siteId, NotificationStatus status) {
            base.Channel.SendPackageStatus(siteId, status);
        }

        public RegisteredDevice RegisterNewDevice(Guid siteId, Guid registrationId, string deviceCode) {
            return base.Channel.RegisterNewDevice(siteId, registrationId, deviceCode);
        }
    }
}
