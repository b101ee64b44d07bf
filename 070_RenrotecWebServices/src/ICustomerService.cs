/*
 * Declares the customer web service contract: creating, saving, deleting and authenticating
 * customers, looking them up by several keys, requesting printed loyalty balances, and managing a
 * customer's favourite menu items and favourite groups. Every operation is a JSON POST with a
 * wrapped body, so each parameter travels as a named member of one JSON request object. There are
 * two parallel sets of operations. In the first set, most customer operations end with a userId.
 * The _Online set repeats a subset of them without userId. In both sets, the favourite operations
 * are keyed by deviceId and customerId only, and they declare the exception types they can raise
 * as fault contracts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.WebServices
{
    /// <summary>
    /// No Namespace is given here, so this contract uses WCF's default namespace.
    /// IDataTransferService, by contrast, sets its own.
    /// </summary>
    [ServiceContract]
    public interface ICustomerService
    {
        /// <summary>
        /// No WebInvoke in this interface sets a UriTemplate, so each operation is reached at the
        /// service address followed by its method name. Because the body style is wrapped, the JSON
        /// keys are the parameter names. Renaming a method or a parameter therefore changes what
        /// every client must send.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean SaveCustomer(Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// Takes the same three parameters as SaveCustomer, but returns a Customer instead of a
        /// Boolean, so the caller receives an object back rather than a flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer CreateCustomer(Guid deviceId, Customer customer, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer UpdateCustomer(Guid deviceId, Customer customer, Guid userId);

        /// <summary>
        /// Identifies the customer to delete by customerId alone; no Customer object is sent.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteCustomer(Guid deviceId, Guid customerId, Guid userId);

        /// <summary>
        /// Returns void, so a successful call yields an empty response, and any failure can only
        /// reach the client as an error response, not as a false value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ChangeCustomerPassword(Guid deviceId, Guid customerId, String currentPassword, String newPassword, Guid userId);

        /// <summary>
        /// Takes neither a userId nor a customerId; the customer is named only by the email string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ResetCustomerPassword(Guid deviceId, String email);

        /// <summary>
        /// The two Authenticate operations differ only in the identifier paired with the password
        /// (account number here, email address below). Both return a Customer.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AuthenticateCustomerByAccountNumber(Guid deviceId, String accountNumber, String password, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AuthenticateCustomerByEmailAddress(Guid deviceId, String email, String password, Guid userId);

        /// <summary>
        /// Unlike the Authenticate operations, this takes no password and no userId, only deviceId
        /// and accountNumber.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AutoLoginCustomerByAccountNumber(Guid deviceId, String accountNumber);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByAccountNumber(Guid deviceId, String accountNumber, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByEmailAddress(Guid deviceId, String email, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByCustomerId(Guid deviceId, Guid customerId, Guid userId);

        /// <summary>
        /// The phone, last name and user name lookups return a List, so one call can yield several
        /// customers. The other lookups return a single Customer.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByPhoneNumber(Guid deviceId, String phone, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByLastName(Guid deviceId, String lastName, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByUserName(Guid deviceId, String userName, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByCheckInNumber(Guid deviceId, String checkInNumber, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByCardNumber(Guid deviceId, String cardNumber, Guid userId);

        /// <summary>
        /// Receives a whole PaymentCard object in the request body, whereas GetCustomerByCardNumber
        /// above takes the card number as a plain string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByEncryptedTrackData(Guid deviceId, PaymentCard paymentCard, Guid userId);

        /// <summary>
        /// The only operation in this contract that takes a sessionId or a locationId. It also
        /// requires customerId and userId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean RequestPrintedLoyaltyProgramBalances(Guid sessionId, Guid deviceId, Guid locationId, Guid customerId, Guid userId);

        //***
        //*** Favorites & Favorite Groups
        //***

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        FavoriteMenuItem GetFavoriteById(Guid deviceId, Guid customerId, Guid favoriteId);

        /// <summary>
        /// Every favourite operation declares RenrotecInvalidFavoriteException as a fault contract, so
        /// clients over SOAP receive it as a typed fault rather than a generic one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteMenuItem> GetAllFavorites(Guid deviceId, Guid customerId);

        /// <summary>
        /// Uses the same single fault type as GetAllFavorites, but narrows the result to the
        /// favourites of one favoriteGroupId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteMenuItem> GetFavoritesInGroup(Guid deviceId, Guid customerId, Guid favoriteGroupId);

        /// <summary>
        /// Returns the groups themselves, not their members. To list the favourites of each group,
        /// call GetFavoritesInGroup per group id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteGroup> GetFavoriteGroupsForCustomer(Guid deviceId, Guid customerId);

        /// <summary>
        /// Declares four fault types, the most of any operation here. They name component, menu
        /// item and serving option references as well as the favourite itself, so a client that
        /// handles faults needs a case for each of the four.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidComponentReferenceException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidMenuItemReferenceException))]
        [FaultContract(typeof(RenrotecInvalidServingOptionReferenceException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean SaveFavorite(Guid deviceId, Guid customerId, FavoriteMenuItem favorite);

        /// <summary>
        /// Deleting a favourite declares only the favourite fault, even though that favourite may
        /// belong to groups.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteFavorite(Guid deviceId, Guid customerId, Guid favoriteId);

        /// <summary>
        /// Group operations that take a FavoriteGroup or a group id declare both the favourite and
        /// the group fault types. RemoveFavoriteFromGroup and MoveFavorite below are exceptions:
        /// they declare only the favourite fault although they take group ids.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean SaveFavoriteGroup(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup);

        /// <summary>
        /// Has the same parameters and faults as SaveFavoriteGroup, but no _Online counterpart
        /// exists for it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean UpdateFavoriteGroupProperties(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup);

        /// <summary>
        /// cascade is a plain Boolean that arrives as a JSON member named cascade, alongside the
        /// group id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteFavoriteGroup(Guid deviceId, Guid customerId, Guid favoriteGroupId, Boolean cascade);

        /// <summary>
        /// Takes the favourite and the target group as two separate ids. The FavoriteMenuItem
        /// object itself is not resent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean AddFavoriteToGroup(Guid deviceId, Guid customerId, Guid favoriteId, Guid favoriteGroupId);

        /// <summary>
        /// Takes the same ids as AddFavoriteToGroup but declares only the favourite fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean RemoveFavoriteFromGroup(Guid deviceId, Guid customerId, Guid favoriteId, Guid favoriteGroupId);

        /// <summary>
        /// Names both the source and the target group in a single call. Like
        /// UpdateFavoriteGroupProperties, it has no _Online counterpart.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean MoveFavorite(Guid deviceId, Guid customerId, Guid favoriteId, Guid fromFavoriteGroupId, Guid toFavoriteGroupId);

        //***
        //*** ONLINEORDER (Client) & MOBILE Services
        //***

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AuthenticateCustomerByAccountNumber_Online(Guid deviceId, String accountNumber, String password);

        /// <summary>
        /// The _Online operations repeat the signatures of the first set with the trailing userId
        /// removed, and deviceId still comes first.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer AuthenticateCustomerByEmailAddress_Online(Guid deviceId, String email, String password);

        /// <summary>
        /// Returns void, whereas SaveCustomer returns a Boolean, so online callers receive no
        /// success flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void SaveCustomer_Online(Guid deviceId, Customer customer);

        /// <summary>
        /// Like DeleteCustomer, identifies the customer by id only, just without the userId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteCustomer_Online(Guid deviceId, Guid customerId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ResetCustomerPassword_Online(Guid deviceId, String email);

        /// <summary>
        /// The online lookups return the same types as their counterparts: a single Customer for
        /// account number, email and id, and a List for the three searches below.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByAccountNumber_Online(Guid deviceId, String accountNumber);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByEmailAddress_Online(Guid deviceId, String email);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Customer GetCustomerByCustomerId_Online(Guid deviceId, Guid customerId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByPhoneNumber_Online(Guid deviceId, String phone);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByLastName_Online(Guid deviceId, String lastName);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Customer> GetCustomersByUserName_Online(Guid deviceId, String userName);

        /// <summary>
        /// Each online favourite operation declares exactly the same fault contracts as its
        /// counterpart in the first set, so the same client fault handling applies to both sets.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        FavoriteMenuItem GetFavoriteById_Online(Guid deviceId, Guid customerId, Guid favoriteId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteMenuItem> GetAllFavorites_Online(Guid deviceId, Guid customerId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteMenuItem> GetFavoritesInGroup_Online(Guid deviceId, Guid customerId, Guid favoriteGroupId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        IList<FavoriteGroup> GetFavoriteGroupsForCustomer_Online(Guid deviceId, Guid customerId);

        /// <summary>
        /// Declares the same four fault types as SaveFavorite, and they must stay in step with it
        /// for the two sets to behave alike.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidComponentReferenceException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidMenuItemReferenceException))]
        [FaultContract(typeof(RenrotecInvalidServingOptionReferenceException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean SaveFavorite_Online(Guid deviceId, Guid customerId, FavoriteMenuItem favorite);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteFavorite_Online(Guid deviceId, Guid customerId, Guid favoriteId);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean SaveFavoriteGroup_Online(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean DeleteFavoriteGroup_Online(Guid deviceId, Guid customerId, Guid favoriteGroupId, Boolean cascade);

        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [FaultContract(typeof(RenrotecInvalidFavoriteGroupException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean AddFavoriteToGroup_Online(Guid deviceId, Guid customerId, Guid favoriteId, Guid favoriteGroupId);

        /// <summary>
        /// Closes the online set. That set has no CreateCustomer, UpdateCustomer,
        /// ChangeCustomerPassword, AutoLogin, card, track data or check-in lookup, or loyalty
        /// balance operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidFavoriteException))]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Boolean RemoveFavoriteFromGroup_Online(Guid deviceId, Guid customerId, Guid favoriteId, Guid favoriteGroupId);
    }

}
