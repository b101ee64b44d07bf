using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.PrintEngine.PrintManagement;

using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Data;

using log4net;

using Check = Renrotec.DAL.DTO.Payments.Check;
using User = Renrotec.DAL.DTO.Roles.User;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Manages customer-related business logic such as CRUD operations. Calls membership web services via OData.
    /// </summary>
    public class CustomerManager : ICustomerManager
    {
        /// <summary>
        /// One logger is shared across all instances, named after the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This repository talks to the OData endpoint and is used only by the obsolete
        /// ChangePassword overload.
        /// </summary>
        private readonly Renrotec.MemberManagement.MembershipService1.CustomerRepository odataMembershipService;
        private readonly IMembershipService _membershipService;
        private readonly ICacheManager _cacheManager;

        /// <summary>
        /// Specifies whether or not to update an existing a customer with a valid Username/E-mail address or create a new account
        /// </summary>
        /// <remarks>Added as part of the PROM24-558 update to prevent WebExpress from simply updating the member with the same E-mail as an existing one.</remarks>
        public enum SaveMethod : int
        {
            /// <summary>
            /// Member is being saved through a card swipe
            /// </summary>
            CardSwipe = 0,
            /// <summary>
            /// Member save without a card swipe
            /// </summary>
            WithoutCardSwipe = 1
        }

        /// <summary>
        /// Constructs a new CustomerManager object.
        /// </summary>
        /// <param name="membershipService">IMembershipService object retrieved via Unity.</param>
        /// <param name="cacheManager">ICacheManager object retrieved via Unity.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the membership service or cache manager is null.
        /// </exception>
        public CustomerManager(IMembershipService membershipService, ICacheManager cacheManager)
        {
            if (membershipService == null)
            {
                throw new ArgumentNullException("membershipService");
            }

            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            // The OData repository is built here, not injected, so it can't be replaced through
            // the constructor like the other two dependencies.
            odataMembershipService = new MembershipService1.CustomerRepository();
            _membershipService = membershipService;
            _cacheManager = cacheManager;
        }

        /// <summary>
        /// Creates a new customer record.
        /// </summary>
        /// <param name="customer">Customer object with the new customer's data.</param>
        /// <param name="userId">User ID of the QSR creating the customer</param>
        /// <returns>The newly created customer</returns>
        public Customer Create(Customer customer, Guid userId)
        {
            // An empty CustomerId is refused before any service call, so the caller must assign
            // the id before creating.
            if (customer.CustomerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(CommonResource.customer_invalid_customerId), CommonResource.faultreason_InvalidCustomerID);
            }

            // Each call gets a new transaction id and check number 0, because this runs outside
            // any single check.
            Customer created = _membershipService.CreateCustomer(Guid.NewGuid(), 0, GetUserExternalCode(userId), customer, customer.Password);
            return created;
        }


        /// <summary>
        /// Updates a customer on the server.
        /// </summary>
        /// <param name="customer">Customer object with the updated customer data.</param>
        /// <param name="userId">User ID of the QSR performing the update operation</param>
        /// <returns>Updated customer object</returns>
        public Customer Update(Customer customer, Guid userId)
        {
            if (customer.CustomerId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(CommonResource.customer_invalid_customerId), CommonResource.faultreason_InvalidCustomerID);
            }

            // Check favorites
            Customer existingCustomer = _membershipService.GetCustomerByCustomerId(Guid.NewGuid(), 0, GetUserExternalCode(userId), customer.CustomerId);
            // Favorites are always copied from the server's copy, so an update can never change
            // them through this method. If the customer isn't found, existingCustomer is null and
            // the favorites are left as passed in.
            if (existingCustomer != null)
            {
                customer.FavoriteGroups = existingCustomer.FavoriteGroups;
                customer.FavoriteMenuItems = existingCustomer.FavoriteMenuItems;
            }

            Customer updated = _membershipService.UpdateCustomer(Guid.NewGuid(), 0, GetUserExternalCode(userId), customer);
            return updated;
        }


        /// <summary>
        /// Simple method for the Authorize in Figaro's customer module and the predecessor to SaveCustomer. Will catch the faulty save and retry as an update.
        /// </summary>
        /// <param name="customer">Customer to update or create</param>
        /// <param name="userId">User ID of the QSR performing the operation</param>
        public void LegacyCreateOrUpdate(Customer customer, Guid userId)
        {
            try
            {
                // Update is tried first; a not-found fault from the lookup or the update leads to
                // Create.
                Update(customer, userId);
            }
            catch (FaultException ex)
            {
                // Whether to create is decided by the fault message containing "found". Any fault
                // whose text contains it, even one unrelated to a missing customer, leads to a
                // create attempt.
                if (ex.Message.Contains("found"))
                {
                    Log.WarnFormat("Got exception {0}, I sure hope it says the customer wasn't found", ex.Message);
                    Create(customer, userId);
                }
                else
                {
                    Log.Error(ex);
                    // Plain throw rethrows the original fault with its stack trace intact.
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes a customer from the server.
        /// </summary>
        /// <param name="customerId">Customer ID of the customer to delete.</param>
        /// <param name="userId">User ID of the QSR performing the update operation</param>
        public void Delete(Guid customerId, Guid userId)
        {
            _membershipService.DeleteCustomer(Guid.NewGuid(), 0, GetUserExternalCode(userId), customerId);
        }

        /// <summary>
        /// Changes a customer's password.
        /// </summary>
        /// <param name="customerId">Customer ID of the user to update</param>
        /// <param name="currentPassword">The user's current password</param>
        /// <param name="newPassword">New password to change to</param>
        /// <param name="userId">User ID of the QSR performing the update operation</param>
        public void ChangePassword(Guid customerId, string currentPassword, string newPassword, Guid userId)
        {
            _membershipService.UpdateCustomerPassword(Guid.NewGuid(), 0, GetUserExternalCode(userId), customerId: customerId, currentPassword: currentPassword, newPassword: newPassword);
        }

        /// <summary>
        /// Legacy method for changing a customer's password.
        /// </summary>
        /// <param name="customerId">Customer ID of the user to have his/her password changed</param>
        /// <param name="newPassword">New password to change to</param>
        /// <remarks>Because this method uses the OData endpoint, there will be no transaction logging.</remarks>
        [Obsolete("Use ChangePassword(Guid, string, string) instead. This method uses the legacy OData endpoint.")]
        public void ChangePassword(Guid customerId, string newPassword)
        {
            Customer customer = odataMembershipService.GetById(customerId);
            // The password is hashed here before saving. This path goes through OData, so no
            // transaction id or user number is recorded.
            customer.Password = Crypto.ComputeHash(newPassword);
            odataMembershipService.Save(customer);
            // Save only stages the change; nothing is written until Commit.
            odataMembershipService.Commit();
        }

        /// <summary>
        /// Sends a password reset e-mail message to the requested e-mail address.
        /// </summary>
        /// <param name="emailAddress">E-mail address to send a password reset e-mail to</param>
        public void RequestPasswordReset(string emailAddress)
        {
            _membershipService.RequestPasswordReset(emailAddress);
        }

        /// <summary>
        /// Authenticates a member and returns the customer data. Returns null if no user is found
        /// Should only be used for authentication where speed is not imperative
        /// </summary>
        /// <param name="email">login name/email address</param>
        /// <param name="password">unencrypted (plain text) password</param>
        public Customer AuthenticateCustomerByEmailAddress(string email, string password, Guid userId)
        {
            return _membershipService.GetCustomerByEmailAddressAndPassword(Guid.NewGuid(), 0, GetUserExternalCode(userId), email, password);
        }

        /// <summary>
        /// Explicitly checks in customer information with the corporate server through the membership service.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">The unique identifier of the customer to check in</param>
        /// <returns>Customer matching customerId</returns>
        public Customer CheckInCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            return _membershipService.CheckInCustomer(transactionId, checkNumber, userNumber, customerId);
        }

        #region "Private Methods"

        /// <summary>
        /// Returns the external code of a particular user with the given user ID.
        /// </summary>
        /// <param name="userId">User ID of the user to find the external code of</param>
        /// <returns>External code of the given user, or 0 if the external code can't be found via the user's User ID or if a 
        /// user isn't logged in.</returns>
        private int GetUserExternalCode(Guid userId)
        {
            // With no user list loaded, or an unknown user id, the user number sent to the service
            // is 0, not an error.
            if (_cacheManager.Users == null)
            {
                return 0;
            }

            User currentUser = _cacheManager.Users.FirstOrDefault(o => o.UserId == userId);
            if (currentUser == null)
            {
                return 0;
            }
            else
            {
                return currentUser.ExternalCode;
            }
        }

        #endregion

        #region ICustomerManager Members

        /// <summary>
        /// Gets a customer from the server by their account number.
        /// </summary>
        /// <param name="accountNumber">Account number of the customer record to retrieve</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer with the specified account number (or null if not found)</returns>
        public Customer GetCustomerByAccountNumber(string accountNumber, Guid userId)
        {
            return _membershipService.GetCustomerByAccountNumber(Guid.NewGuid(), 0, GetUserExternalCode(userId), accountNumber);
        }

        /// <summary>
        /// Retrieves a customer from the servr by their E-mail address.
        /// </summary>
        /// <param name="email">E-mail address to find a customer by</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer which has the (customer) specified email address (or null if not found)</returns>
        public Customer GetCustomerByEmailAddress(string email, Guid userId)
        {
            return _membershipService.GetCustomerByEmailAddress(Guid.NewGuid(), 0, GetUserExternalCode(userId), email);
        }

        /// <summary>
        /// Gets a customer by an order's CyvoFen transaction number (OrderId).
        /// </summary>
        /// <param name="checkInNumber">OrderId to find the assigned customer by</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer assigned to the given order (or null if not found)</returns>
        public Customer GetCustomerByCheckInNumber(string checkInNumber, Guid userId)
        {
            return _membershipService.GetCustomerByCheckInNumber(Guid.NewGuid(), 0, GetUserExternalCode(userId), checkInNumber);
        }

        /// <summary>
        /// Retrieves a customer via an unencrypted card number.
        /// </summary>
        /// <param name="cardNumber">Customer's rewards card number, stored in plain text</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer holding the given card number (or null if not found)</returns>
        public Customer GetCustomerByCardNumber(string cardNumber, Guid userId)
        {
            return _membershipService.GetCustomerByCardNumber(Guid.NewGuid(), 0, GetUserExternalCode(userId), cardNumber);
        }

        /// <summary>
        /// Retrieves a customer via encrypted card swipe data
        /// </summary>
        /// <param name="paymentCard">PaymentCard object containing encrypted card swipe data</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer holding the give card number (or null if not found)</returns>
        public Customer GetCustomerByEncryptedTrackData(PaymentCard paymentCard, Guid userId)
        {
            return _membershipService.GetCustomerByEncryptedTrackData(Guid.NewGuid(), 0, GetUserExternalCode(userId), paymentCard);
        }

        /// <summary>
        /// Gets a customer via a valid customer ID.
        /// </summary>
        /// <param name="customerId">Customer ID to look for</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>Customer object containing the customer with the given customer ID (or null if not found)</returns>
        public Customer GetCustomerByCustomerId(Guid customerId, Guid userId)
        {
            return _membershipService.GetCustomerByCustomerId(Guid.NewGuid(), 0, GetUserExternalCode(userId), customerId);
        }

        /// <summary>
        /// Gets a list of customers based on a phone number.
        /// </summary>
        /// <param name="phoneNumber">Phone number by which to locate a customer</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>An IEnumerable<CustomerSummary> containing the customers with the given phone number (or an empty collection if not found)</returns>
        public IEnumerable<CustomerSummary> GetCustomersByPhoneNumber(string phoneNumber, Guid userId)
        {
            return _membershipService.GetCustomersByPhoneNumber(Guid.NewGuid(), 0, GetUserExternalCode(userId), phoneNumber);
        }

        /// <summary>
        /// Gets a list of customers by their last name.
        /// </summary>
        /// <param name="lastName">Last name to find a customer by</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>An IEnumerable<CustomerSummary> containing the customers with the given last name (or an empty collection if not found)</returns>
        public IEnumerable<CustomerSummary> GetCustomersByLastName(string lastName, Guid userId)
        {
            return _membershipService.GetCustomersByLastName(Guid.NewGuid(), 0, GetUserExternalCode(userId), lastName);
        }

        /// <summary>
        /// Gets a customer by their username (i.e. the E-mail address they use to login).
        /// </summary>
        /// <param name="userName">Username (login E-mail address) to look up by</param>
        /// <param name="userId">User ID of the QSR performing the retrieve operation</param>
        /// <returns>An IEnumerable<CustomerSummary> containg the customers with the given username (or an empty collection if not found)</returns>
        public IEnumerable<CustomerSummary> GetCustomersByUsername(string userName, Guid userId)
        {
            return _membershipService.GetCustomersByUsername(Guid.NewGuid(), 0, GetUserExternalCode(userId), userName);
        }

        /// <summary>
        /// Accrues loyalty rewards for the customer via the membership service and prints an error chit for each failed accrual.
        /// </summary>
        /// <param name="customer">Customer to accure the rewards to</param>
        /// <param name="check">Check to accrue</param>
        /// <param name="userNumber">The user number of the user using POS. It is required by the loyalty process.</param>
        public void AccrueRewardsForCustomerId(Customer customer, Check check, Guid locationId, string tableNumber, int userNumber)
        {
            // This call runs before any order items are flagged, so if it throws, the items stay
            // un-accrued.
            var cardTransactionList = _membershipService.AccrueRewardsForCustomerId(customer.CustomerId, check, userNumber);

            // Mark order items as accrued
            // If the accrual has gone through, then the order items will be in this list.
            // If it failed, then the order items will be flagged as IsAccrued, and will get added to the list when the order is recovered
            foreach (OrderItem orderItem in check.OrderItems.Where(oi => !oi.IsAccrued))
            {
                orderItem.IsAccrued = true;
            }

            // A null list means no per-transaction results, so nothing is printed or logged.
            if (cardTransactionList != null)
            {
                foreach (CardTransaction cardTransaction in cardTransactionList)
                {
                    // Only transactions with a non-blank ErrorMessage are failures, and each one
                    // gets its own chit.
                    if (!string.IsNullOrWhiteSpace(cardTransaction.ErrorMessage))
                    {
                        try
                        {
                            CyvoFen.Core.DTO.Data.Check errorReciept = new CyvoFen.Core.DTO.Data.Check { TableNumber = tableNumber };
                            // A customer without a LoyaltyAccount throws here; the catch below
                            // swallows it, and the error is still logged after.
                            errorReciept.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.General, Note = string.Format(String.Format("Accrual Failed for {0}", customer.LoyaltyAccount.CardNumber)) });
                            // The error text is used as a format string, so braces in the message
                            // make string.Format throw, and the chit is skipped by the catch.
                            errorReciept.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.General, Note = string.Format(cardTransaction.ErrorMessage) });
                            // The chit goes to the local buffer printer for the location, and one
                            // copy is printed.
                            PrintEngineManager.Instance.PrintHTMLReceiptFromLocation(ReceiptType.LocalBufferOnlyChit, errorReciept, locationId, 1);
                        }
                        catch (Exception ex)
                        {
                            // Print failures are logged at Debug only, so the accrual itself is
                            // never failed by a printer problem.
                            Log.Debug("Unable to print loyalty error chit.", ex);
                        }
                        Log.ErrorFormat("CustomerId:{0} ErrorMessage:{1}", customer.CustomerId, cardTransaction.ErrorMessage);
                    }
                }
            }
        }
        /// <summary>
        /// Loyalty account rewards are handled by corporate outside of POS. This method will increase the customer's loyalty amount based upon orders in the check and the business rules.
        /// Use this version when async operation is desired.
        /// </summary>
        /// <param name="customer">Customer to accrue the rewards to</param>
        /// <param name="check">Check to accrue</param>
        /// <param name="userNumber">The user number of the user using POS. It is required by the loyalty process.</param>
        /// <returns>
        /// Returns the spawned async task.
        /// This will allow any calling function to use the Wait* methods to determine if
        /// they should continue before the aysnc di. This is so that any error prints will clear the correct cache before they run
        /// </returns>
        public Task AccrueRewardsForCustomerIdAsync(Customer customer, Check check, Guid locationId, string tableNumber, int userNumber)
        {
            // StartNew runs on the default scheduler. The check and its items are flagged from
            // that thread while the caller may still hold them.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    AccrueRewardsForCustomerId(customer, check, locationId, tableNumber, userNumber);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so the returned task always completes
                    // without a fault; callers can wait on it but can't see failures.
                    Log.Error(ex);
                }
            });

            return task;
        }

        /// <summary>
        /// Method to query the database and obtain information about the application (MMS Server) configurations.
        /// </summary>
        /// <returns>An ApplicationConfiguration object containing the most recent database record.</returns>
        private static ApplicationConfiguration ApplicationConfiguration()
        {
            AppConfigurationDal appConfigDal = new AppConfigurationDal();
            // Only the first row returned is used, and null comes back when the table is empty.
            ApplicationConfiguration appConfig = appConfigDal.SelectRecordAll().FirstOrDefault();
            return appConfig;
        }
        #endregion
    }
}
