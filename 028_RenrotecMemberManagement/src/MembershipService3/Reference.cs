namespace Renrotec.MemberManagement.MembershipService3 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderType", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    internal enum OrderType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UNKNOWN = -1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DineIn = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Takeout = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Delivery = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProgramType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.Domain.Model.Melvavel")]
    internal enum ProgramType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GiftCard = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Accrue = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Redeem = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Points = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProgramValueType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.Domain.Model.Melvavel")]
    internal enum ProgramValueType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Dollar = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Quantity = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccrueType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.Domain.Model.Melvavel")]
    internal enum AccrueType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IncludeTax = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExcludeTax = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService", ConfigurationName="MembershipService3.IMembership")]
    internal interface IMembership {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCustomerId", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCustomerIdResponse")]
        Customer GetCustomerByCustomerId(HeaderInfo headerInfo, System.Guid customerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByAccountNumber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByAccountNumberResponse")]
        Customer GetCustomerByAccountNumber(HeaderInfo headerInfo, string accountNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEmailAddress", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEmailAddressResponse")]
        Customer GetCustomerByEmailAddress(HeaderInfo headerInfo, string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEmailAddressAndPassword", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEmailAddressAndPasswordResponse")]
        Customer GetCustomerByEmailAddressAndPassword(HeaderInfo headerInfo, string emailAddress, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCardNumber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCardNumberResponse")]
        Customer GetCustomerByCardNumber(HeaderInfo headerInfo, string cardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByEncryptedTrackDataResponse")]
        Customer GetCustomerByEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCheckInCode", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomerByCheckInCodeResponse")]
        Customer GetCustomerByCheckInCode(HeaderInfo headerInfo, string checkInCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByPhoneNumber", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByPhoneNumberResponse")]
        System.Collections.Generic.List<CustomerSummary> GetCustomersByPhoneNumber(HeaderInfo headerInfo, string phoneNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByPhoneNumber2", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByPhoneNumber2Response")]
        System.Collections.Generic.List<Customer> GetCustomersByPhoneNumber2(HeaderInfo headerInfo, string phoneNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByLastName", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByLastNameResponse")]
        System.Collections.Generic.List<CustomerSummary> GetCustomersByLastName(HeaderInfo headerInfo, string lastName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByUserName", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/GetCustomersByUserNameResponse")]
        System.Collections.Generic.List<CustomerSummary> GetCustomersByUserName(HeaderInfo headerInfo, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ValidateCouponUsage", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ValidateCouponUsageResponse")]
        CouponUsageResult ValidateCouponUsage(HeaderInfo headerInfo, string couponCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ReportCouponUsage", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ReportCouponUsageResponse")]
        CouponUsageResult ReportCouponUsage(HeaderInfo headerInfo, CouponRedemptionInfo couponRedemptionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidCouponUsage", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidCouponUsageResponse")]
        CouponUsageResult VoidCouponUsage(HeaderInfo headerInfo, string checkNumber, string redemptionDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/CreateCustomer", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/CreateCustomerResponse")]
        Customer CreateCustomer(HeaderInfo headerInfo, Customer customer, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/UpdateCustomer", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/UpdateCustomerResponse")]
        Customer UpdateCustomer(HeaderInfo headerInfo, Customer customer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/UpdateCustomerPassword", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/UpdateCustomerPasswordResponse")]
        void UpdateCustomerPassword(HeaderInfo headerInfo, System.Guid customerId, string currentPassword, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ResetCustomerPassword", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ResetCustomerPasswordResponse")]
        void ResetCustomerPassword(string emailAddress, string resetCode, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RequestCustomerPasswordReset", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RequestCustomerPasswordResetResponse")]
        void RequestCustomerPasswordReset(string emailAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/DeleteCustomer", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/DeleteCustomerResponse")]
        void DeleteCustomer(HeaderInfo headerInfo, System.Guid customerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/CheckInCustomer", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/CheckInCustomerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomerNotFoundException), Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/CheckInCustomerCustomerNotFoundExceptionFault", Name="CustomerNotFoundException")]
        Customer CheckInCustomer(HeaderInfo headerInfo, System.Guid customerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AccrueRewards", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AccrueRewardsResponse")]
        System.Collections.Generic.List<CardTransactionResult> AccrueRewards(HeaderInfo headerInfo, Check check);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateOnly", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateOnlyResponse")]
        CardBalances ActivateOnly(HeaderInfo headerInfo, string cardNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateOnlyWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateOnlyWithEncryptedTrackDataResponse")]
        CardBalances ActivateOnlyWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateRewardResponse")]
        CardTransactionResult ActivateReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal activateAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateRewardWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/ActivateRewardWithEncryptedTrackDataResponse")]
        CardTransactionResult ActivateRewardWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, System.Guid programId, decimal activateAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AddReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AddRewardResponse")]
        CardTransactionResult AddReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AddRewardWithEncryptedTrackData", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/AddRewardWithEncryptedTrackDataResponse")]
        CardTransactionResult AddRewardWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, System.Guid programId, decimal addAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RedeemCustomerReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RedeemCustomerRewardResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(CustomerNotFoundException), Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RedeemCustomerRewardCustomerNotFoundExceptionFault", Name="CustomerNotFoundException")]
        CardTransactionResult RedeemCustomerReward(HeaderInfo headerInfo, System.Guid customerId, System.Guid programId, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidRedeemCustomerReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidRedeemCustomerRewardResponse")]
        CardTransactionResult VoidRedeemCustomerReward(HeaderInfo headerInfo, System.Guid customerId, System.Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RedeemReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/RedeemRewardResponse")]
        CardTransactionResult RedeemReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal redeemAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidRedeemReward", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IMembership/VoidRedeemRewardResponse")]
        CardTransactionResult VoidRedeemReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService", ConfigurationName="MembershipService3.IServiceHealthMonitor")]
    internal interface IServiceHealthMonitor {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IServiceHealthMonitor/GetServiceHealth", ReplyAction="http://schemas.sellevia.com/2014/01/CyvoFen.DataService/IServiceHealthMonitor/GetServiceHealthResponse")]
        ServiceHealth GetServiceHealth();
    }
}
