/*
 * Declares the contract for customer records: creating, updating and deleting them, changing
 * passwords and requesting resets, authenticating by email, checking customers in, looking them up
 * by several keys, and accruing rewards against a check. Most write and lookup members take a Guid
 * userId alongside their own arguments. Single-key lookups return one full Customer. Phone,
 * last-name and username searches return CustomerSummary sequences, which can hold several
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Customer;

namespace Renrotec.MemberManagement
{
    public interface ICustomerManager
    {
        Renrotec.DAL.DTO.Customer.Customer Create(Renrotec.DAL.DTO.Customer.Customer customer, Guid userId);

        Renrotec.DAL.DTO.Customer.Customer Update(Renrotec.DAL.DTO.Customer.Customer customer, Guid userId);

        /// <summary>
        /// Unlike Create and Update this returns nothing, so a caller that needs the stored
        /// customer must look it up afterwards.
        /// </summary>
        void LegacyCreateOrUpdate(Renrotec.DAL.DTO.Customer.Customer customer, Guid userId);

        void Delete(Guid customerId, Guid userId);

        void ChangePassword(Guid customerId, string currentPassword, string newPassword, Guid userId);

        /// <summary>
        /// Calling this overload raises a compiler warning. Unlike the four-argument form, it takes
        /// neither the current password nor a userId.
        /// </summary>
        [Obsolete("Use ChangePassword(Guid, string, string) instead. This method uses the legacy OData endpoint.")]
        void ChangePassword(Guid customerId, string newPassword);


        /// <summary>
        /// Takes only an email address and returns nothing, so the caller gets no result back from
        /// the request.
        /// </summary>
        void RequestPasswordReset(string emailAddress);

        Renrotec.DAL.DTO.Customer.Customer AuthenticateCustomerByEmailAddress(string email, string password, Guid userId);

        /// <summary>
        /// Identifies the check-in by transaction, check and user numbers instead of taking a
        /// userId.
        /// </summary>
        Renrotec.DAL.DTO.Customer.Customer CheckInCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId);

        Renrotec.DAL.DTO.Customer.Customer GetCustomerByAccountNumber(string accountNumber, Guid userId);

        Renrotec.DAL.DTO.Customer.Customer GetCustomerByEmailAddress(string email, Guid userId);

        Renrotec.DAL.DTO.Customer.Customer GetCustomerByCheckInNumber(string checkInNumber, Guid userId);

        Renrotec.DAL.DTO.Customer.Customer GetCustomerByCardNumber(string cardNumber, Guid userId);

        /// <summary>
        /// Takes card data wrapped in a PaymentCard rather than the plain card number string that
        /// GetCustomerByCardNumber uses.
        /// </summary>
        Renrotec.DAL.DTO.Customer.Customer GetCustomerByEncryptedTrackData(
            DAL.DTO.Payments.PaymentCard paymentCard, Guid userId);


        Renrotec.DAL.DTO.Customer.Customer GetCustomerByCustomerId(Guid customerId, Guid userId);

        IEnumerable<CustomerSummary> GetCustomersByPhoneNumber(string phoneNumber, Guid userId);

        IEnumerable<CustomerSummary> GetCustomersByLastName(string lastName, Guid userId);

        IEnumerable<CustomerSummary> GetCustomersByUsername(string userName, Guid userId);

        void AccrueRewardsForCustomerId(Renrotec.DAL.DTO.Customer.Customer customer, Renrotec.DAL.DTO.Payments.Check check,
        Guid locationId, string tableNumber, int userNumber);

        /// <summary>
        /// Takes the same arguments as the synchronous method above but returns a Task the caller
        /// can await.
        /// </summary>
        Task AccrueRewardsForCustomerIdAsync(Renrotec.DAL.DTO.Customer.Customer customer, Renrotec.DAL.DTO.Payments.Check check,
        Guid locationId, string tableNumber, int userNumber);
    }
}
