using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Implements a Caching version of the Membership service.
    /// </summary>
    public class CachingMembershipService : IMembershipService, ICacheable
    {
        private readonly IMembershipService _membershipService;
        private readonly ICacheManager _cacheManager;

        /// <summary>
        /// Both dependencies are required and checked here; canGetFromCache only sets the initial
        /// value of CanGetFromCache, which can still be changed later.
        /// </summary>
        public CachingMembershipService(ICacheManager cacheManager, IMembershipService membershipService, bool canGetFromCache = true)
        {
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            if (membershipService == null)
            {
                throw new ArgumentNullException("membershipService");
            }

            _cacheManager = cacheManager;
            _membershipService = membershipService;

            CanGetFromCache = canGetFromCache;
        }

        /// <summary>
        /// Gets or sets a flag indicating to use the cache or not.
        /// </summary>
        public bool CanGetFromCache { get; set; }

        #region IMembershipService

        /// <summary>
        /// Gets the a customer by their CustomerId
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for backup and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">Sending the customer Id is the fastest way to get a specific member</param>
        public Customer GetCustomerByCustomerId(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            // It is possible to get a stale copy of a customer - not updated during a nightly job
            Customer customer = null;
            // With the cache disabled, customer stays null and the lookup always goes to the
            // wrapped service, whose result is still written back into the cache.
            if (CanGetFromCache)
            {
                customer = _cacheManager.Customers.FirstOrDefault(c => c.CustomerId == customerId);
            }

            // A cache miss falls through to the wrapped service. A cached hit is returned as is
            // and may be stale, because nothing here checks its age.
            if (customer == null)
            {
                customer = _membershipService.GetCustomerByCustomerId(transactionId, checkNumber, userNumber, customerId);
                // Only a found customer is cached, so a missing customer is never remembered and
                // the next lookup asks the service again.
                if (customer != null)
                {
                    _cacheManager.UpdateCustomer(customer);
                }
            }

            return customer;
        }

        /// <summary>
        /// Gets the a customer by their account number.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="accountNumber">Account number assigned to the member.</param>
        public Customer GetCustomerByAccountNumber(Guid transactionId, int checkNumber, int userNumber, string accountNumber)
        {
            // It is possible to get a stale copy of a customer - not updated during a nightly job
            Customer customer = null;
            if (CanGetFromCache)
            {
                // Account numbers are compared with ordinal string equality, so a value differing
                // only in case or whitespace misses the cache and goes to the service.
                customer = _cacheManager.Customers.FirstOrDefault(c => c.AccountNumber == accountNumber);
            }

            if (customer == null)
            {
                customer = _membershipService.GetCustomerByAccountNumber(transactionId, checkNumber, userNumber, accountNumber);
                if (customer != null)
                {
                    _cacheManager.UpdateCustomer(customer);
                }
            }

            return customer;
        }

        /// <summary>
        /// Gets a customer via an unencrypted card number.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="cardNumber">Community card or discount card</param>
        public Customer GetCustomerByCardNumber(Guid transactionId, int checkNumber, int userNumber, string cardNumber)
        {
            // It is possible to get a stale copy of a customer - not updated during a nightly job
            Customer customer = null;

            if (CanGetFromCache)
            {
                // Cached customers with a null LoyaltyAccount are skipped, so they cannot match
                // and the lookup can fall through to the service.
                customer = _cacheManager.Customers.FirstOrDefault(c => c.LoyaltyAccount != null && c.LoyaltyAccount.CardNumber == cardNumber);
            }
            
            if (customer == null)
            {
                customer = _membershipService.GetCustomerByCardNumber(transactionId, checkNumber, userNumber, cardNumber);
                if (customer != null)
                {
                    _cacheManager.UpdateCustomer(customer);
                }
            }

            return customer;
        }

        /// <summary>
        /// Gets a customer via a card swipe
        /// </summary>
        /// <param name="swipe">encrypted card swipe</param>
        public Customer GetCustomerByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard swipe)
        {
            // Swipe data has no cached field to match against, so this lookup always goes to the
            // service and only writes its result into the cache.
            var customer = _membershipService.GetCustomerByEncryptedTrackData(transactionId, checkNumber, userNumber, swipe);
            if (customer != null)
            {
                _cacheManager.UpdateCustomer(customer);
            }
            return customer;
        }

        /// <summary>
        /// Gets a customer by e-mail address.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="emailAddress">E-mail address of the member</param>
        public Customer GetCustomerByEmailAddress(Guid transactionId, int checkNumber, int userNumber, string emailAddress)
        {
            // It is possible to get a stale copy of a customer - not updated during a nightly job
            Customer customer = null;
            if (CanGetFromCache)
            {
                // The match is exact, so a differently cased address misses the cache and goes to
                // the service.
                customer = _cacheManager.Customers.FirstOrDefault(c => c.EmailAddress == emailAddress);

            }
            if (customer == null)
            {
                customer = _membershipService.GetCustomerByEmailAddress(transactionId, checkNumber, userNumber, emailAddress);
                if (customer != null)
                {
                    _cacheManager.UpdateCustomer(customer);
                }
            }
            return customer;
        }

        /// <summary>
        /// Gets a customer based on the CyvoFen order number.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="checkInNumber">CyvoFen's order number</param>
        public Customer GetCustomerByCheckInNumber(Guid transactionId, int checkNumber, int userNumber, string checkInNumber)
        {
            // The cache holds no check-in number, so this always calls the service and only
            // refreshes the cached copy.
            var customer = _membershipService.GetCustomerByCheckInNumber(transactionId, checkNumber, userNumber, checkInNumber);
            if (customer != null)
            {
                _cacheManager.UpdateCustomer(customer);
            }
            return customer;
        }

        /// <summary>
        /// Authenticated an existing member against their registered email address
        /// </summary>
        /// <param name="emailAddress">member's email address</param>
        /// <param name="password">member's unencryped password</param>
        public Customer GetCustomerByEmailAddressAndPassword(Guid transactionId, int checkNumber, int userNumber, string emailAddress, string password)
        {
            // Password checks always go to the service and are never answered from the cache; only
            // the returned customer is cached.
            var customer = _membershipService.GetCustomerByEmailAddressAndPassword(transactionId, checkNumber, userNumber, emailAddress, password);
            if (customer != null)
            {
                _cacheManager.UpdateCustomer(customer);
            }
            return customer;
        }

        /// <summary>
        /// Gets a list of customers by the phone number
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="phoneNumberFragment">partial or whole phone number</param>
        public IEnumerable<CustomerSummary> GetCustomersByPhoneNumber(Guid transactionId, int checkNumber, int userNumber, string phoneNumberFragment)
        {
            // The empty list is the starting value, so a disabled cache gives no matches and the
            // service is always asked.
            IEnumerable<CustomerSummary> customers = new List<CustomerSummary>();
            if (CanGetFromCache)
            {
                // The query is deferred and runs once, below, against whatever the cache holds at
                // that moment. A cached customer with a null Phone is skipped.
                customers = _cacheManager.Customers
                .Where(c => c.Phone != null && c.Phone.Contains(phoneNumberFragment))
                .Select(c => new CustomerSummary { CustomerId = c.CustomerId, FirstName = c.FirstName, LastName = c.LastName, Phone = c.Phone, EmailAddress = c.EmailAddress });
            }
            // The cache holds only customers looked up before, so the service is asked as well and
            // its matches that are not cached follow the cached ones.
            var cached = customers.ToList();
            return cached.Concat(_membershipService.GetCustomersByPhoneNumber(transactionId, checkNumber, userNumber, phoneNumberFragment)
                .Where(s => cached.All(c => c.CustomerId != s.CustomerId))).ToList();
        }

        /// <summary>
        /// Gets a list of customers by the last name.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="lastName">A customer's last name.</param>
        public IEnumerable<CustomerSummary> GetCustomersByLastName(Guid transactionId, int checkNumber, int userNumber, string lastName)
        {
            IEnumerable<CustomerSummary> customers = new List<CustomerSummary>();
            if (CanGetFromCache)
            {
                // This is a substring match, so "Sm" matches "Smith" and "Osman". A cached
                // customer with a null LastName is skipped.
                customers = _cacheManager.Customers
                .Where(c => c.LastName != null && c.LastName.Contains(lastName))
                .Select(c => new CustomerSummary { CustomerId = c.CustomerId, FirstName = c.FirstName, LastName = c.LastName, Phone = c.Phone, EmailAddress = c.EmailAddress });
            }
            // Same rule as the phone search: the service's matches that are not cached follow the
            // cached ones.
            var cached = customers.ToList();
            return cached.Concat(_membershipService.GetCustomersByLastName(transactionId, checkNumber, userNumber, lastName)
                .Where(s => cached.All(c => c.CustomerId != s.CustomerId))).ToList();
        }

        /// <summary>
        /// Gets a lis of customers by a username or login name (whichever the store uses).
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="username">Either the LoginName or UserName of the QSR.</param>
        public IEnumerable<CustomerSummary> GetCustomersByUsername(Guid transactionId, int checkNumber, int userNumber, string username)
        {
            IEnumerable<CustomerSummary> customers = new List<CustomerSummary>();
            if (CanGetFromCache)
            {
                // This matches only against LoginName, and a cached customer with a null LoginName
                // is skipped.
                customers = _cacheManager.Customers
                .Where(c => c.LoginName != null && c.LoginName.Contains(username))
                .Select(c => new CustomerSummary { CustomerId = c.CustomerId, FirstName = c.FirstName, LastName = c.LastName, Phone = c.Phone, EmailAddress = c.EmailAddress });
            }
            var cached = customers.ToList();
            return cached.Concat(_membershipService.GetCustomersByUsername(transactionId, checkNumber, userNumber, username)
                .Where(s => cached.All(c => c.CustomerId != s.CustomerId))).ToList();
        }
        /// <summary>
        /// Insert a new member and assign a LoyaltyAccount.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customer">Customer details</param>
        /// <param name="password">Plain text password to encrypt</param>
        public Customer CreateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer, string password)
        {
            var created = _membershipService.CreateCustomer(transactionId, checkNumber, userNumber, customer, password);
            // The created customer goes into the cache with no null check, so whatever the service
            // returns reaches UpdateCustomer.
            _cacheManager.UpdateCustomer(created);
            return created;
        }

        /// <summary>
        /// Update an existing customer's profile.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customer">Customer details</param>
        public Customer UpdateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer)
        {
            var updated = _membershipService.UpdateCustomer(transactionId, checkNumber, userNumber, customer);
            // The cache is refreshed with the server's returned copy, not the caller's input, so
            // server-side changes become visible to later cached lookups.
            _cacheManager.UpdateCustomer(updated);
            return updated;
        }

        /// <summary>
        /// Update an existing customer's password.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">Referencing the Corporate per client instance CustomerId</param>
        /// <param name="currentPassword">Plain text current password. Will be encrypted and compared to the existing password for a match</param>
        /// <param name="newPassword">Plain text new password that will be encrypted and stored</param>
        public void UpdateCustomerPassword(Guid transactionId, int checkNumber, int userNumber, Guid customerId, string currentPassword, string newPassword)
        {
            // Password changes do not touch the cache; cached customers keep whatever
            // password-related fields they had.
            _membershipService.UpdateCustomerPassword(transactionId, checkNumber, userNumber, customerId: customerId, currentPassword: currentPassword, newPassword: newPassword);
        }

        /// <summary>
        /// Deletes an existing customer. This is strongly discouraged as it is customer service heaven.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes.</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">Identifier of the customer to delete.</param>
        public void DeleteCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            // The server delete runs first. If it throws, the cached copy is kept, so the cache
            // does not drop a customer the server still has.
            _membershipService.DeleteCustomer(transactionId, checkNumber, userNumber, customerId);
            var customer = _cacheManager.Customers.FirstOrDefault(c => c.CustomerId == customerId);
            if (customer != null)
            {
                // Only the first cached entry with this id is removed; if duplicates were cached,
                // the rest stay.
                _cacheManager.Customers.Remove(customer);
            }
        }

        /// <summary>
        /// Explicitly checks in customer information with the corporate server. Useful to using in between the startup of POS because it is usually not needed. Cards and credit card numbers
        /// are automatically updated. Sometimes names, sometimes credit card numbers aren't.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">The unique identifier of the customer to check in</param>
        public Customer CheckInCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            var customer = _membershipService.CheckInCustomer(transactionId, checkNumber, userNumber, customerId);

            if (customer != null)
            {
                //update any cached versions of this customer
                _cacheManager.UpdateCustomer(customer);
            }

            return customer;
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
        /// Communicates with the customers Loyalty Program to accrue rewards for purchases.
        /// </summary>
        /// <param name="customerId">Customer identifier.</param>
        /// <param name="check">Check with items from which Rewards should be accrued.</param>
        /// <param name="userNumber">QSR's user number</param>
        public List<CardTransaction> AccrueRewardsForCustomerId(Guid customerId, Check check, int userNumber)
        {
            // Accrual, rewards and coupons go straight through; none of them read or refresh the
            // cached customer, so cached balances may lag.
            return _membershipService.AccrueRewardsForCustomerId(customerId, check, userNumber);
        }

        /// <summary>
        /// Adds an additional amount to the customer's current balance. Used by services who adjust the balance not based upon order items.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="paymentCard">Holds the track data and type of card results</param>
        /// <param name="programId">
        /// Loyalty program id
        /// </param>
        /// <param name="addAmount">
        /// Manual amount to add to the member's account
        /// </param>
        public CardTransaction AddRewardByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard paymentCard, Guid programId, decimal addAmount)
        {
            return _membershipService.AddRewardByEncryptedTrackData(transactionId, checkNumber, userNumber, paymentCard, programId, addAmount);
        }

        /// <summary>
        /// Adds an additional amount to the customer's current balance. Used by services who adjust the balance not based upon order items.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="cardNumber">Card Number in unencrypted form.</param>
        /// <param name="programId">
        /// Loyalty program id
        /// </param>
        /// <param name="addAmount">
        /// Manual amount to add to the member's account
        /// </param>
        public CardTransaction AddReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal addAmount)
        {
            return _membershipService.AddReward(transactionId, checkNumber, userNumber, cardNumber, programId, addAmount);
        }

        /// <summary>
        /// Issues a redeem transaction for a customer's loyalty account.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="cardNumber">Card number in unencrypted form.</param>
        /// <param name="programId">Loyalty program id</param>
        /// <param name="redeemAmount">Amount of reward (in currency) to redeem</param>
        /// <param name="grossSale">Gross sale amount (to determine redeem limits)</param>
        public CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal redeemAmount, decimal grossSale)
        {
            return _membershipService.RedeemReward(transactionId, checkNumber, userNumber, cardNumber, programId, redeemAmount, grossSale);
        }

        /// <summary>
        /// Issues a redeem transaction for a customer's loyalty account.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">Customer identifier.</param>
        /// <param name="programId"> Loyalty program id </param>
        /// <param name="redeemAmount"> Amount of reward (in currency) to redeem </param>
        /// <param name="grossSale"> Gross sale amount (to determine redeem limits) </param>
        public CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, decimal redeemAmount, decimal grossSale)
        {
            return _membershipService.RedeemReward(transactionId, checkNumber, userNumber, customerId, programId, redeemAmount, grossSale);
        }

        /// <summary>
        /// Adds an additional amount to the customer's current balance. Used by services who adjust the balance not based upon order items.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="customerId">Customer identifier.</param>
        /// <param name="programId"> Loyalty program id </param>
        /// <param name="referenceCode"> refernec code that identifies the original sale of the redemption </param>
        /// <param name="authorizationCode"> authorization code of the orginal sale the redemption </param>
        /// <param name="redeemAmount"> Manual amount to voidm los from expectd redeemed amount </param>
        public CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount)
        {
            return _membershipService.VoidRedeemReward(transactionId, checkNumber, userNumber, customerId, programId, referenceCode, authorizationCode, redeemAmount);
        }

        /// <summary>
        /// Issues a redeem transaction for a customer's loyalty account.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="cardNumber">Card Number in unecrypted form.</param>
        /// <param name="programId">Loyalty program id</param>
        /// <param name="referenceCode">refernec code that identifies the original sale of the redemption</param>
        /// <param name="authorizationCode">authorization code of the orginal sale the redemption</param>
        /// <param name="redeemAmount">Manual amount to voidm los from expectd redeemed amount</param>
        public CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount)
        {
            return _membershipService.VoidRedeemReward(transactionId, checkNumber, userNumber, cardNumber, programId, referenceCode, authorizationCode, redeemAmount);
        }

        /// <summary>
        /// Issues a void transaction for a customer's coupon usage transaction.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="redemptionDate">Credentials for processing the deduct transaction</param>
        public CouponUsage VoidCouponUsage(Guid transactionId, int checkNumber, int userNumber, string redemptionDate)
        {
            return _membershipService.VoidCouponUsage(transactionId, checkNumber, userNumber, redemptionDate);
        }

        /// <summary>
        /// Issues a validate transaction for a customer's coupon usage transaction.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="couponCode">Credentials for processing the deduct transaction</param>
        public CouponUsage ValidateCouponUsage(Guid transactionId, int checkNumber, int userNumber, string couponCode)
        {
            return _membershipService.ValidateCouponUsage(transactionId, checkNumber, userNumber, couponCode);
        }

        /// <summary>
        /// Issues a report transaction for a customer's coupon usage transaction.
        /// </summary>
        /// <param name="transactionId">Guid to help identify every service call for back up and log purposes</param>
        /// <param name="checkNumber">Check number of the check that this service invocation applies. This should be zero if this service is called outside of the scope of a single check.</param>
        /// <param name="userNumber">UserNumber of the user that is invoking the service.</param>
        /// <param name="couponId">Credentials for processing the deduct transaction</param>
        /// <param name="printedCardNumber">Credentials for processing the deduct transaction</param>
        public CouponUsage ReportCouponUsage(Guid transactionId, int checkNumber, int userNumber, int couponId, string printedCardNumber)
        {
            return _membershipService.ReportCouponUsage(transactionId, checkNumber, userNumber, couponId, printedCardNumber);
        }

        /// <summary>
        /// Issues an activation apply transaction for a customer's loyalty account. This can only be called by Exec Gateway Equipment.
        /// </summary>
        /// <param name="command">Command holding the user and the card number or swipe to activate.</param>
        public CompCardTransactionResponse ActivateOnly(ActivateOnlyCommand command)
        {
            // Activation passes the command on unchanged, including its TransactionId.
            return _membershipService.ActivateOnly(command);
        }

        #endregion
    }
}
