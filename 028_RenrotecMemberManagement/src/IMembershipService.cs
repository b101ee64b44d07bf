/*
 * Defines the membership contract that callers code against: finding customers by several keys or
 * search terms, keeping customer records and passwords, and moving reward and coupon value. Most
 * operations take a transaction id, check number and user number before their own arguments, so a
 * caller needs that sale context in hand first. Single-key lookups return one Customer, while
 * searches return CustomerSummary sequences.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.MemberManagement
{
    public interface IMembershipService
    {
        /// <summary>
        /// Unlike the other members, takes its inputs bundled in one command object and returns a
        /// CompCardTransactionResponse.
        /// </summary>
        CompCardTransactionResponse ActivateOnly(ActivateOnlyCommand command);
        Customer GetCustomerByCustomerId(Guid transactionId, int checkNumber, int userNumber, Guid customerId);
        Customer GetCustomerByAccountNumber(Guid transactionId, int checkNumber, int userNumber, string accountNumber);
        Customer GetCustomerByCardNumber(Guid transactionId, int checkNumber, int userNumber, string cardNumber);
        /// <summary>
        /// Finds the customer from a swiped PaymentCard instead of a typed number.
        /// </summary>
        Customer GetCustomerByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard swipe);
        Customer GetCustomerByEmailAddress(Guid transactionId, int checkNumber, int userNumber, string emailAddress);
        Customer GetCustomerByCheckInNumber(Guid transactionId, int checkNumber, int userNumber, string checkInNumber);
        Customer GetCustomerByEmailAddressAndPassword(Guid transactionId, int checkNumber, int userNumber, string emailAddress, string password);
        /// <summary>
        /// Phone fragment, last-name and username searches can match several people, so they return
        /// summaries as a sequence.
        /// </summary>
        IEnumerable<CustomerSummary> GetCustomersByPhoneNumber(Guid transactionId, int checkNumber, int userNumber, string phoneNumberFragment);
        IEnumerable<CustomerSummary> GetCustomersByLastName(Guid transactionId, int checkNumber, int userNumber, string lastName);
        IEnumerable<CustomerSummary> GetCustomersByUsername(Guid transactionId, int checkNumber, int userNumber, string username);
        /// <summary>
        /// The password travels as its own argument, not inside the Customer.
        /// </summary>
        Customer CreateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer, string password);
        Customer UpdateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer);
        /// <summary>
        /// Needs the current password as well as the new one.
        /// </summary>
        void UpdateCustomerPassword(Guid transactionId, int checkNumber, int userNumber, Guid customerId, string currentPassword, string newPassword);
        void DeleteCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId);
        Customer CheckInCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId);
        /// <summary>
        /// Takes only the email address, with no transaction, check or user context.
        /// </summary>
        void RequestPasswordReset(string emailAddress);
        /// <summary>
        /// Takes a whole Check and the customer id in place of the transaction id and check number,
        /// and returns a list of card transactions.
        /// </summary>
        List<CardTransaction> AccrueRewardsForCustomerId(Guid customerId, Check check, int userNumber);
        CardTransaction AddRewardByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard paymentCard, Guid programId, decimal addAmount);
        CardTransaction AddReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal addAmount);
        /// <summary>
        /// The two overloads differ only in naming the account by card number or by customer id.
        /// </summary>
        CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal redeemAmount, decimal grossSale);
        CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, decimal redeemAmount, decimal grossSale);
        /// <summary>
        /// A void needs the reference and authorization codes and the redeem amount.
        /// </summary>
        CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount);
        CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount);
        /// <summary>
        /// Coupons are validated by code, reported by numeric id with a printed card number, and
        /// voided by a redemption date string.
        /// </summary>
        CouponUsage ValidateCouponUsage(Guid transactionId, int checkNumber, int userNumber, string couponCode);
        CouponUsage ReportCouponUsage(Guid transactionId, int checkNumber, int userNumber, int couponId, string printedCardNumber);
        CouponUsage VoidCouponUsage(Guid transactionId, int checkNumber, int userNumber, string redemptionDate);
    }
}
