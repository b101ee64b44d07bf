namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderEntryInstanceType", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public enum OrderEntryInstanceType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Primary = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Replica = 2,
    }
}

namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MELVAVELCloud.SystemService.ISystemService")]
    public interface ISystemService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyAccessKey", ReplyAction="http://tempuri.org/ISystemService/VerifyAccessKeyResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel VerifyAccessKey(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyAccessKey", ReplyAction="http://tempuri.org/ISystemService/VerifyAccessKeyResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel> VerifyAccessKeyAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyAccessToken", ReplyAction="http://tempuri.org/ISystemService/VerifyAccessTokenResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel VerifyAccessToken(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyAccessToken", ReplyAction="http://tempuri.org/ISystemService/VerifyAccessTokenResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel> VerifyAccessTokenAsync(string accessKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/AuthenticateToken", ReplyAction="http://tempuri.org/ISystemService/AuthenticateTokenResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.TokenAuthenticationResult AuthenticateToken(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/AuthenticateToken", ReplyAction="http://tempuri.org/ISystemService/AuthenticateTokenResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.TokenAuthenticationResult> AuthenticateTokenAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/AuthenticateSiteInstanceToken", ReplyAction="http://tempuri.org/ISystemService/AuthenticateSiteInstanceTokenResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.SiteInstanceAuthenticationResult AuthenticateSiteInstanceToken(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/AuthenticateSiteInstanceToken", ReplyAction="http://tempuri.org/ISystemService/AuthenticateSiteInstanceTokenResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.SiteInstanceAuthenticationResult> AuthenticateSiteInstanceTokenAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyUser", ReplyAction="http://tempuri.org/ISystemService/VerifyUserResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel VerifyUser(string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/VerifyUser", ReplyAction="http://tempuri.org/ISystemService/VerifyUserResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessViewModel> VerifyUserAsync(string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetSimpleAccessToken", ReplyAction="http://tempuri.org/ISystemService/GetSimpleAccessTokenResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessTokenSimpleViewModel GetSimpleAccessToken(System.Guid accessTokenId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetSimpleAccessToken", ReplyAction="http://tempuri.org/ISystemService/GetSimpleAccessTokenResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessTokenSimpleViewModel> GetSimpleAccessTokenAsync(System.Guid accessTokenId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetAccountById", ReplyAction="http://tempuri.org/ISystemService/GetAccountByIdResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccountSimpleViewModel GetAccountById(System.Guid accountId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetAccountById", ReplyAction="http://tempuri.org/ISystemService/GetAccountByIdResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccountSimpleViewModel> GetAccountByIdAsync(System.Guid accountId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetUIMenuItemsByUserId", ReplyAction="http://tempuri.org/ISystemService/GetUIMenuItemsByUserIdResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.DTOMenuItem[] GetUIMenuItemsByUserId(System.Guid userId, System.Guid appMenuId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetUIMenuItemsByUserId", ReplyAction="http://tempuri.org/ISystemService/GetUIMenuItemsByUserIdResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.DTOMenuItem[]> GetUIMenuItemsByUserIdAsync(System.Guid userId, System.Guid appMenuId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetApplicationName", ReplyAction="http://tempuri.org/ISystemService/GetApplicationNameResponse")]
        string GetApplicationName(System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetApplicationName", ReplyAction="http://tempuri.org/ISystemService/GetApplicationNameResponse")]
        System.Threading.Tasks.Task<string> GetApplicationNameAsync(System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetAccessSite", ReplyAction="http://tempuri.org/ISystemService/GetAccessSiteResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessSite GetAccessSite(System.Guid siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetAccessSite", ReplyAction="http://tempuri.org/ISystemService/GetAccessSiteResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.AccessSite> GetAccessSiteAsync(System.Guid siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/IsServiceHealthy", ReplyAction="http://tempuri.org/ISystemService/IsServiceHealthyResponse")]
        bool IsServiceHealthy();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/IsServiceHealthy", ReplyAction="http://tempuri.org/ISystemService/IsServiceHealthyResponse")]
        System.Threading.Tasks.Task<bool> IsServiceHealthyAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetStatisticsBySiteIds", ReplyAction="http://tempuri.org/ISystemService/GetStatisticsBySiteIdsResponse")]
        string[] GetStatisticsBySiteIds(System.Guid[] siteIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GetStatisticsBySiteIds", ReplyAction="http://tempuri.org/ISystemService/GetStatisticsBySiteIdsResponse")]
        System.Threading.Tasks.Task<string[]> GetStatisticsBySiteIdsAsync(System.Guid[] siteIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GenerateDispatchToken", ReplyAction="http://tempuri.org/ISystemService/GenerateDispatchTokenResponse")]
        string GenerateDispatchToken(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/GenerateDispatchToken", ReplyAction="http://tempuri.org/ISystemService/GenerateDispatchTokenResponse")]
        System.Threading.Tasks.Task<string> GenerateDispatchTokenAsync(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/ValidateDispatchToken", ReplyAction="http://tempuri.org/ISystemService/ValidateDispatchTokenResponse")]
        TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.DispatchTokenAuthenticationResult ValidateDispatchToken(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISystemService/ValidateDispatchToken", ReplyAction="http://tempuri.org/ISystemService/ValidateDispatchTokenResponse")]
        System.Threading.Tasks.Task<TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.SystemService.DispatchTokenAuthenticationResult> ValidateDispatchTokenAsync(string token);
    }
}
