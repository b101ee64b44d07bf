using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.Payments;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;


namespace Renrotec.WebServices
{
    /// <summary>
    /// Every operation is a POST with a wrapped JSON body, so clients must send each parameter as a
    /// named member of one JSON object, even for read-only lookups. Three session operations are
    /// marked obsolete and still exposed; the vault operations take their place and never return
    /// the card number.
    /// </summary>
    [ServiceContract]
    public interface ICreditCardService
    {
        /// <summary>
        /// Creates a CreditCardFile from a provided PaymentCard and saves it to the provided user's online session hash.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        /// <param name="creditCard">credit card information to save in the session</param>
        /// <returns>The saved credit card file.</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [Obsolete]
        CreditCardFile CreateCreditCardFileOnUserSession(Guid sessionId, Guid deviceId, PaymentCard creditCard);

        /// <summary>
        /// Retrieves a CreditCardFile from the user's online session hash.  If none is found, method will return a new credit card file.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        /// <returns>The credit card file associated with the user, if any</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [Obsolete]
        CreditCardFile RetrieveCreditCardFileFromUserSession(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Removes a credit card file associated with a user from their online session hash.  If no file is saved, method returns true.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [Obsolete]
        bool RemoveCreditCardFromUserSession(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Saves a card number and metadata as a file in the credit card vault.  Does not return sensitive information such as the card number.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        /// <param name="creditCard">credit card information to save in the session</param>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        CreditCardFile SaveCreditCardFileToVault(Guid sessionId, Guid deviceId, PaymentCard creditCard);

        /// <summary>
        /// Retrieves a credit card file for an SessionUser.  Does not return sensitive information such as the card number.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        /// <param name="querySpec">Used to identify which credit card file to retrieve for the customer.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        CreditCardFile RetrieveCreditCardFileFromVault(Guid sessionId, Guid deviceId, CreditCardFileQuerySpec querySpec);

        /// <summary>
        /// Removes a credit card file from the credit card vault.
        /// </summary>
        /// <param name="sessionId">Id of the customer session associated with the client's user</param>
        /// <param name="deviceId">device id</param>
        /// <param name="querySpec">Used to identify which credit card file to retrieve for the customer.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool RemoveCreditCardFromVault(Guid sessionId, Guid deviceId, CreditCardFileQuerySpec querySpec);

    }
}
