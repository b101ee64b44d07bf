namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService {
    using System.Runtime.Serialization;


    [DataContract(Name="AccessViewModel", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class AccessViewModel {
    }

    [DataContract(Name="TokenAuthenticationResult", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class TokenAuthenticationResult {
    }

    [DataContract(Name="SiteInstanceAuthenticationResult", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class SiteInstanceAuthenticationResult {
    }

    [DataContract(Name="AccessTokenSimpleViewModel", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class AccessTokenSimpleViewModel {
    }

    [DataContract(Name="AccountSimpleViewModel", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class AccountSimpleViewModel {
    }

    [DataContract(Name="DTOMenuItem", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class DTOMenuItem {
    }

    [DataContract(Name="AccessSite", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class AccessSite {
    }

    [DataContract(Name="DispatchTokenAuthenticationResult", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public partial class DispatchTokenAuthenticationResult {
    }

    /// <summary>
    /// Client of the MELVAVEL cloud system service; the endpoint comes from the configuration named
    /// after the contract ("MELVAVELCloud.SystemService.ISystemService").
    /// </summary>
    public partial class SystemServiceClient : System.ServiceModel.ClientBase<ISystemService> {

        public SystemServiceClient() {
        }

        public SystemServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public string GenerateDispatchToken(System.Guid userId) {
            return base.Channel.GenerateDispatchToken(userId);
        }
    }
}
