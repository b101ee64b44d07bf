using Renrotec.MemberManagement;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Session;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF service for the Customer object.
    /// </summary>
    /// 
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.CustomerService", "RENROTEC Customer web service API")]
    public class CustomerService : ICustomerService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ICustomerManager _customerManager;
        private readonly IFavoritesManager _favoritesManager;
        private readonly ISessionManager _sessionManager;

        #region Constructor

        public CustomerService(ICustomerManager customerManager, IFavoritesManager favoritesManager,
            ISessionManager sessionManager)
        {
            if (customerManager == null) throw new ArgumentNullException("customerManager");
            if (favoritesManager == null) throw new ArgumentNullException("favoritesManager");
            if (sessionManager == null) throw new ArgumentNullException("sessionManager");
            _customerManager = customerManager;
            _favoritesManager = favoritesManager;
            _sessionManager = sessionManager;
        }

        #endregion

        #region Customer Maintenance Methods
        /// <summary>
        /// This method will save the Customer Object passed to the customer service, creating or updating it.
        /// </summary>
        /// <param name="customer">Customer Object</param>
        /// <returns>True/False</returns>
        public bool SaveCustomer(Guid deviceId, Customer customer, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            _customerManager.LegacyCreateOrUpdate(customer, userId);

            // I don't agree with the following, but needed to retain compatibility with the entire legacy system...
            try
            {
                if (!string.IsNullOrWhiteSpace(customer.Password))
                    _customerManager.ChangePassword(customer.CustomerId, customer.Password);
                ReplaceCustomerOnDeviceSession(customer, deviceId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }

            return true;
        }

        public Customer CreateCustomer(Guid deviceId, Customer customer, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            try
            {
                Log.InfoFormat("CustomerId = {0};  Name = {1} {2}", customer.CustomerId, customer.FirstName, customer.LastName);

                // if Customer comes from a client that only sends the loyalty number with no layer of custom DTO class to wrap it
                CreateLoyaltyAccountFromLoyaltyCardNumber(customer);

                Customer result = _customerManager.Create(customer, userId);

                ReplaceCustomerOnDeviceSession(result, deviceId);

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public Customer UpdateCustomer(Guid deviceId, Customer customer, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            try
            {
                Log.InfoFormat("CustomerId = {0};  Name = {1} {2}", customer.CustomerId, customer.FirstName, customer.LastName);

                // if Customer comes from a client that only sends the loyalty number with no layer of custom DTO class to wrap it
                CreateLoyaltyAccountFromLoyaltyCardNumber(customer);

                Customer result = _customerManager.Update(customer, userId);

                ReplaceCustomerOnDeviceSession(result, deviceId);

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private void CreateLoyaltyAccountFromLoyaltyCardNumber(Customer customer)
        {
            if (!String.IsNullOrWhiteSpace(customer.LoyaltyCardNumber) && (customer.LoyaltyAccount == null  || String.IsNullOrWhiteSpace(customer.LoyaltyAccount.CardNumber)))
            {
                customer.LoyaltyAccount = new LoyaltyAccount();
                customer.LoyaltyAccount.CardNumber = customer.LoyaltyCardNumber;
            }
        }

        private void ReplaceCustomerOnDeviceSession(Customer customer, Guid deviceId)
        {
            UserSession session = _sessionManager.GetUserSessionByDeviceId(deviceId);
            if (session != null)
            {
                Customer customerToRemove = session.Customers.FirstOrDefault(cust => cust.CustomerId == customer.CustomerId);
                session.Customers.Remove(customerToRemove);
                session.Customers.Add(customer);
            }
        }

        public bool DeleteCustomer(Guid deviceId, Guid customerId, Guid userId)
        {
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
                _customerManager.Delete(customerId, userId);
                result = true;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }

            return result;
        }

        public void ChangeCustomerPassword(Guid deviceId, Guid customerId, string currentPassword, string newPassword, Guid userId)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                //Change password
                _customerManager.ChangePassword(customerId, currentPassword, newPassword, userId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        public void ResetCustomerPassword(Guid deviceId, string email)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
                //Request reset of password.
                _customerManager.RequestPasswordReset(email);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }
        #endregion

        #region Customer Search Methods

        /// <summary>
        /// Returns the customer based on the account number. if a customer is not found, then null is returned.
        /// not authentication is needed, so password is not required.
        /// </summary>
        /// <param name="accountNumber"></param>
        public Customer AutoLoginCustomerByAccountNumber(Guid deviceId, string accountNumber)
        {
            Log.DebugFormat("LoginCustomerByAccountNumber Called, From deviceId={0}", deviceId);

            Customer customer = null;
            //Lookup user by account number.
            try
            {
                customer = _customerManager.GetCustomerByAccountNumber(accountNumber, Guid.Empty);
            }
            catch (Exception exc)
            {
                //Swallow error and continue on if account number doesn't exist.
                Log.WarnFormat("Failed to Find Customer:  AccountNumber = {0}, Error = {1}", accountNumber, exc.Message);
                customer = null;
            }
            return customer;
        }

        /// <summary>
        /// Returns the customer based on the account number.
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <param name="password"></param>
        public Customer AuthenticateCustomerByAccountNumber(Guid deviceId, string accountNumber, string password, Guid userId)
        {
            Log.DebugFormat("AuthenticateCustomerByAccountNumber called, deviceId={0}, accountNumber={1}", deviceId, accountNumber);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            //The password is checked against the account's email address.
            Customer customer = _customerManager.GetCustomerByAccountNumber(accountNumber, userId);
            return customer == null ? null : _customerManager.AuthenticateCustomerByEmailAddress(customer.EmailAddress, password, userId);
        }

        /// <summary>
        /// Returns the customer based on the email address.
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="password"></param>
        public Customer AuthenticateCustomerByEmailAddress(Guid deviceId, string emailAddress, string password, Guid userId)
        {
            Log.DebugFormat( "AuthenticateCustomerByEmail called, deviceId={0}, email={1}", deviceId, emailAddress );
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            return _customerManager.AuthenticateCustomerByEmailAddress(emailAddress, password, userId);
        }

        /// <summary>
        /// Returns the customer based on the account number.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="accountNumber"></param>
        public Customer GetCustomerByAccountNumber(Guid deviceId, string accountNumber, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            return _customerManager.GetCustomerByAccountNumber(accountNumber, userId);
        }

        /// <summary>
        /// Returns the customer based on the email address.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="emailAddress"></param>
        public Customer GetCustomerByEmailAddress(Guid deviceId, string emailAddress, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
            //If good then returns object
            //Else throws fault
            return _customerManager.GetCustomerByEmailAddress(emailAddress, userId);
        }

        /// <summary>
        /// Returns the customer based on the customer id.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="customerId"></param>
        public Customer GetCustomerByCustomerId(Guid deviceId, Guid customerId, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            return _customerManager.GetCustomerByCustomerId(customerId, userId);
        }

        /// <summary>
        /// Returns the customers based on the phone number. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="phoneNumber"></param>
        public List<Customer> GetCustomersByPhoneNumber(Guid deviceId, string phoneNumber, Guid userId)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
                List<Customer> customers = new List<Customer>();

                IEnumerable<CustomerSummary> summaries = _customerManager.GetCustomersByPhoneNumber(phoneNumber, userId);
                foreach (var customer in summaries)
                {
                    try
                    {
                        var full = _customerManager.GetCustomerByCustomerId(customer.CustomerId, userId);
                        if( full != null )
                            customers.Add(full);
                    }
                    catch (System.ServiceModel.FaultException)
                    {
                        // eat it - this happens if the customer has multiple accounts and can't be found because the GetCustomer operation
                        //          won't support ambiguous accounts - it's a known limitation
                    }
                }
                return customers;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        /// <summary>
        /// Returns the customers based on the last name. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="lastName"></param>
        public List<Customer> GetCustomersByLastName(Guid deviceId, string lastName, Guid userId)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
                List<Customer> customers = new List<Customer>();

                IEnumerable<CustomerSummary> summaries = _customerManager.GetCustomersByLastName(lastName, userId);
                foreach( var customer in summaries )
                {
                    try
                    {
                        var full = _customerManager.GetCustomerByCustomerId(customer.CustomerId, userId);
                        if( full != null )
                            customers.Add(full);
                    }
                    catch( System.ServiceModel.FaultException )
                    {
                        // eat it - this happens if the customer has multiple accounts and can't be found because the GetCustomer operation
                        //          won't support ambiguous accounts - it's a known limitation
                    }
                }
                return customers;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        /// <summary>
        /// Returns the customers based on the username. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="userName"></param>
        public List<Customer> GetCustomersByUserName(Guid deviceId, string userName, Guid userId)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                List<Customer> customers = new List<Customer>();

                IEnumerable<CustomerSummary> summaries = _customerManager.GetCustomersByUsername(userName, userId);
                foreach (var customer in summaries)
                {
                    try
                    {
                        var full = _customerManager.GetCustomerByCustomerId(customer.CustomerId, userId);
                        if (full != null)
                            customers.Add(full);
                    }
                    catch (System.ServiceModel.FaultException)
                    {
                        // eat it - this happens if the customer has multiple accounts and can't be found because the GetCustomer operation
                        //          won't support ambiguous accounts - it's a known limitation
                    }
                }
                return customers;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        /// <summary>
        /// Returns the customer based on the CheckInNumber.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="checkInNumber"></param>
        public Customer GetCustomerByCheckInNumber(Guid deviceId, string checkInNumber, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            return _customerManager.GetCustomerByCheckInNumber(checkInNumber, userId);
        }

        /// <summary>
        /// Returns the customer based on the card number.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="cardNumber"></param>
        public Customer GetCustomerByCardNumber(Guid deviceId, string cardNumber, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            //If good then returns object
            //Else throws fault
            return _customerManager.GetCustomerByCardNumber(cardNumber, userId);
        }

        /// <summary>
        /// Returns the customer based on the encrypted track data.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="paymentCard"></param>
        public Customer GetCustomerByEncryptedTrackData(Guid deviceId, PaymentCard paymentCard, Guid userId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);
            return _customerManager.GetCustomerByEncryptedTrackData(paymentCard, userId);
        }

        public bool RequestPrintedLoyaltyProgramBalances(Guid sessionId, Guid deviceId, Guid locationId, Guid customerId, Guid userId)
        {
            // deviceId is used to figure out printer to use, CT doesn't need to do this, it's only for BD, so loyaltyConnect doesn't have
            // to worry about figuring out the printer, all printing will be from the old pos.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

            Customer customer = null;
            // sessionId is to be used by BD only, CT doesn't need to pass it, 
            // if it is given we can look for the customer in the device's session first, otherwise a DB query will be done to get the customer
            if (sessionId != Guid.Empty)
            {
                Validators.ValidateSessionWithThrowExceptionOption(sessionId, throwException: true);

                UserSession session = _sessionManager.GetUserSession(sessionId);
                if (session.Customers != null)
                    customer = session.Customers.FirstOrDefault(c => c.CustomerId == customerId);
            }

            // if we didn't get a match from the session then use the DB get customer method
            if (customer == null)
            {
                customer = GetCustomerByCustomerId(deviceId, customerId, userId);
            }

            // if we found them then send the print request, otherwise do nothing as if nothing was found there's nothing to report balances for
            // Mask the loyalty number
            if (customer != null)
            {
                string originalCardNumber = null;
                if (customer.LoyaltyAccount != null && customer.LoyaltyAccount.CardNumber != null)
                {
                    originalCardNumber = customer.LoyaltyAccount.CardNumber;
                    customer.LoyaltyAccount.CardNumber = MaskLoyaltyCardNumber(customer.LoyaltyAccount.CardNumber);
                }

                try
                {
                    PrintEngineManager.Instance.ProgramEnrollmentSummaryReport(customer, deviceId, locationId);
                }
                finally
                {
                    if (originalCardNumber != null)
                        customer.LoyaltyAccount.CardNumber = originalCardNumber;
                }
            }

            return true;
        }

        /// <summary>
        /// Shared function for masking loyalty card number, except for last 4, when the
        /// card number is longer than 4 characters, like this:
        /// ************0000
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public string MaskLoyaltyCardNumber(string cardNumber)
        {
            string maskedNumber = cardNumber;

            // If card number is long enough to leave last four digits unasterisked then do it otherwise we already 
            // return full card number with no asterisks
            if (cardNumber.Length > 4)
            {
                // Use a mask always and then pad the digits past that with asterisks
                maskedNumber = ("").PadLeft(cardNumber.Length - 4, '*') + cardNumber.Substring(cardNumber.Length - 4);
            }

            return maskedNumber;
        }

        #endregion

        #region Favorites

        /// <summary>
        /// Gets a single Favorite by the guid identifier
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer identifier</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <returns>FavoriteMenuItem</returns>
        public FavoriteMenuItem GetFavoriteById(Guid deviceId, Guid customerId, Guid favoriteId)
        {
            FavoriteMenuItem result = null;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.GetFavoriteById(customerId, favoriteId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Gets all of a Customer's favorites
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer identifier</param>
        /// <returns>List of FavoriteMenuItems</returns>
        public IList<FavoriteMenuItem> GetAllFavorites(Guid deviceId, Guid customerId)
        {
            IList<FavoriteMenuItem> result = null;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.GetAllFavorites(customerId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Gets the Favorites associated with a Customer's FavoriteGroup.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favoriteGroupId">FavoriteGroup Identifier</param>
        /// <returns>List of Favorites</returns>
        public IList<FavoriteMenuItem> GetFavoritesInGroup(Guid deviceId, Guid customerId, Guid favoriteGroupId)
        {
            IList<FavoriteMenuItem> result = null;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.GetFavoritesInGroup(customerId, favoriteGroupId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Gets the FavoriteGroups for the Customer. This list does NOT include each group's associated Favorites.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <returns>List of FavoriteGroups</returns>
        public IList<FavoriteGroup> GetFavoriteGroupsForCustomer(Guid deviceId, Guid customerId)
        {
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                return _favoritesManager.GetFavoriteGroupsForCustomer(customerId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        /// <summary>
        /// Saves a favorite for a customer or inserts a new favorite. 
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favorite">Customer Favorite</param>
        /// <returns>True Or False</returns>
        public bool SaveFavorite(Guid deviceId, Guid customerId, FavoriteMenuItem favorite)
        {
            Log.DebugFormat("Entering SaveFavorite:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.SaveFavorite(customerId, favorite);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting SaveFavorite:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Deletes a favorite for a customer. 
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favoriteId">Customer Favorite Id</param>
        /// <returns>True Or False</returns>
        public bool DeleteFavorite(Guid deviceId, Guid customerId, Guid favoriteId)
        {
            Log.DebugFormat("Entering DeleteFavorite:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.DeleteFavorite(customerId, favoriteId);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting DeleteFavorite:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Saves a favorite group for a customer or inserts a new group. 
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favoriteGroup">Customer FavoriteGroup</param>
        /// <returns>True Or False</returns>
        public bool SaveFavoriteGroup(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup)
        {
            Log.DebugFormat("Entering SaveFavoriteGroup:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.SaveFavoriteGroup(customerId, favoriteGroup);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting SaveFavoriteGroup:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Deletes a FavoriteGroup.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favoriteGroupId">FavoriteGroup Id</param>
        /// <param name="cascade">True Or False</param>
        /// <returns>True Or False</returns>
        public bool DeleteFavoriteGroup(Guid deviceId, Guid customerId, Guid favoriteGroupId, bool cascade)
        {
            Log.DebugFormat("Entering DeleteFavoriteGroup:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.DeleteFavoriteGroup(customerId, favoriteGroupId, cascade);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting DeleteFavoriteGroup:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Updates a FavoriteGroup.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer Identifier</param>
        /// <param name="favoriteGroup">Customer FavoriteGroup</param>        
        /// <returns>True Or False</returns>
        public bool UpdateFavoriteGroupProperties(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup)
        {
            Log.DebugFormat("Entering UpdateFavoriteGroup:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                result = _favoritesManager.UpdateFavoriteGroup(customerId, favoriteGroup);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting SaveFavoriteGroup:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Adds a Favorite to an existing FavoriteGroup.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer identifier</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <param name="groupId">FavoriteGroup identifier</param>
        /// <returns>True or False</returns>
        public bool AddFavoriteToGroup(Guid deviceId, Guid customerId, Guid favoriteId, Guid groupId)
        {
            Log.DebugFormat("Entering AddFavoriteToGroup:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;
            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                _favoritesManager.AddFavoriteToGroup(customerId, favoriteId, groupId);
                result = true;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting AddFavoriteToGroup:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Removes a Favorite from an existing FavoriteGroup.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer identifier</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <param name="groupId">FavoriteGroup identifier</param>
        /// <returns>True or False</returns>
        public bool RemoveFavoriteFromGroup(Guid deviceId, Guid customerId, Guid favoriteId, Guid groupId)
        {
            Log.DebugFormat("Entering RemoveFavoriteFromGroup:  DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                _favoritesManager.RemoveFavoriteFromGroup(customerId, favoriteId, groupId);
                result = true;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting RemoveFavoriteFromGroup:  DeviceId = {0}", deviceId);
            return result;
        }

        /// <summary>
        /// Moves a Favorite to a different FavoriteGroup
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <param name="customerId">Customer identifier</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <param name="fromFavoriteGroupId">FavoriteGroup identifier</param>
        /// <param name="toFavoriteGroupId">FavoriteGroup identifier</param>
        /// <returns>True or False</returns>
        public bool MoveFavorite(Guid deviceId, Guid customerId, Guid favoriteId, Guid fromFavoriteGroupId, Guid toFavoriteGroupId)
        {
            Log.DebugFormat("Entering MoveFavorite: DeviceId = {0}, CustomerId = {1}", deviceId, customerId);
            bool result = false;

            try
            {
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, throwException: true);

                if (_favoritesManager.RemoveFavoriteFromGroup(customerId, favoriteId, fromFavoriteGroupId))
                {
                    _favoritesManager.AddFavoriteToGroup(customerId, favoriteId, toFavoriteGroupId);
                    result = true;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
            Log.DebugFormat("Exiting MoveFavorite:  DeviceId = {0}", deviceId);
            return result;
        }
        #endregion

        #region  Online Mode ONLY Methods
        /// <summary>
        /// This method will send the Customer Object passes to the customer service.
        /// it will perform a create if the customer is new
        /// or
        /// perform an update if the customer already exists
        /// </summary>
        /// <param name="customer">Customer Object</param>
        public void SaveCustomer_Online(Guid deviceId, Customer customer)
        {
            Log.DebugFormat("SaveCustomer_Online called:  deviceId= {0}, customerId = {1}", deviceId, customer.CustomerId);
            SaveCustomer(deviceId, customer, Guid.Empty);
        }

        /// <summary>
        /// This method will delete the Customer in the Customer Service.
        /// </summary>
        /// <param name="customerId">Customer Guid</param>
        /// <returns>True/False</returns>
        public bool DeleteCustomer_Online(Guid deviceId, Guid customerId)
        {
            Log.DebugFormat("DeleteCustomer_Online called:  deviceId= {0}, customerId = {1}", deviceId, customerId);
            return DeleteCustomer(deviceId, customerId, Guid.Empty);
        }

        /// <summary>
        /// This method will sent a customer password reset given an email address
        /// </summary>
        /// <param name="email">email address of the customer</param>
        public void ResetCustomerPassword_Online(Guid deviceId, string email)
        {
            Log.DebugFormat("ResetCustomerPassword_Online called:  deviceId= {0}, email = {1}", deviceId, email);

            ResetCustomerPassword(deviceId, email);
        }


        /// <summary>
        /// Returns the customer based on the account number.
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <param name="password"></param>
        public Customer AuthenticateCustomerByAccountNumber_Online(Guid deviceId, string accountNumber,  string password)
        {
            Log.DebugFormat("AuthenticateCustomerByAccountNumber_Online called: deviceId= {0}, accountNumber = {1}", deviceId, accountNumber);

            return AuthenticateCustomerByAccountNumber(deviceId, accountNumber, password, Guid.Empty);
        }

        /// <summary>
        /// Returns the customer based on the email address.
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="password"></param>
        public Customer AuthenticateCustomerByEmailAddress_Online(Guid deviceId, string emailAddress, string password)
        {
            Log.DebugFormat("AuthenticateCustomerByAccountNumber_Online called: deviceId= {0}, accountNumber = {1}", deviceId, emailAddress);
            return AuthenticateCustomerByEmailAddress(deviceId, emailAddress, password, Guid.Empty);
        }

        /// <summary>
        /// Returns the customer based on the account number.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="accountNumber"></param>
        public Customer GetCustomerByAccountNumber_Online(Guid deviceId, string accountNumber)
        {
            Log.DebugFormat("GetCustomerByAccountNumber_Online called: deviceId= {0}, accountNumber = {1}", deviceId, accountNumber);
            return GetCustomerByAccountNumber(deviceId, accountNumber, Guid.Empty);
        }

        /// <summary>
        /// Returns the customer based on the email address.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="email"></param>
        public Customer GetCustomerByEmailAddress_Online(Guid deviceId, string email)
        {
            Log.DebugFormat("GetCustomerByAccountNumber_Online called: deviceId= {0}, email = {1}", deviceId, email);
            return GetCustomerByEmailAddress(deviceId, email, Guid.Empty);
        }


        /// <summary>
        /// Returns the customer based on the customer id.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="customerId"></param>
        public Customer GetCustomerByCustomerId_Online(Guid deviceId, Guid customerId)
        {
            Log.DebugFormat("GetCustomerByAccountNumber_Online called: deviceId= {0}, customerId = {1}", deviceId, customerId);
            return GetCustomerByCustomerId(deviceId, customerId, Guid.Empty);
        }


        /// <summary>
        /// Returns the customers based on the phone number. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="phoneNumber"></param>
        public List<Customer> GetCustomersByPhoneNumber_Online(Guid deviceId, string phoneNumber)
        {
            Log.DebugFormat("GetCustomerByPhone_Online called: deviceId= {0}, phone = {1}", deviceId, phoneNumber);
            return GetCustomersByPhoneNumber(deviceId, phoneNumber, Guid.Empty);
        }

        /// <summary>
        /// Returns the customers based on the last name. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="lastName"></param>
        public List<Customer> GetCustomersByLastName_Online(Guid deviceId, string lastName)
        {
            Log.DebugFormat("GetCustomerByLastName_Online called: deviceId= {0}, lastName = {1}", deviceId, lastName);
            return GetCustomersByLastName(deviceId, lastName, Guid.Empty);
        }

        /// <summary>
        /// Returns the customers based on the username. if no customer is found, then an empty list is returned.
        /// no authentication is needed, so password is not required.
        /// </summary>
        /// <param name="userName"></param>
        public List<Customer> GetCustomersByUserName_Online(Guid deviceId, string userName)
        {
            Log.DebugFormat("GetCustomerByUserName_Online called: deviceId= {0}, userName = {1}", deviceId, userName);
            return GetCustomersByUserName(deviceId, userName, Guid.Empty);
        }

        #endregion

        #region Online Methods

        /// <summary>
        /// Gets a single favorite from the database with a given identifier from a given customer.
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteId">id of the favorite</param>
        /// <returns>FavoriteMenuItem</returns>
        public FavoriteMenuItem GetFavoriteById_Online(Guid deviceId, Guid customerId, Guid favoriteId)
        {
            Log.DebugFormat("GetFavoriteById_Online called: deviceId={0}, customerId={1}, favoriteId={2}", deviceId, customerId, favoriteId);
            return GetFavoriteById(deviceId, customerId, favoriteId);
        }

        /// <summary>
        /// Gets all favorites from the database for a given customer.
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <returns>List of FavoriteMenuItems</returns>
        public IList<FavoriteMenuItem> GetAllFavorites_Online(Guid deviceId, Guid customerId)
        {
            Log.DebugFormat("GetAllFavorites_Online called: deviceId={0}, customerId={1}", deviceId, customerId);
            return GetAllFavorites(deviceId, customerId);
        }

        /// <summary>
        /// Gets all favorites from a customer's given FavoriteGroup
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteGroupId">id of favorite group</param>
        /// <returns>List of FavoriteMenuItems</returns>
        public IList<FavoriteMenuItem> GetFavoritesInGroup_Online(Guid deviceId, Guid customerId, Guid favoriteGroupId)
        {
            Log.DebugFormat("GetFavoritesInGroup_Online called: deviceId={0}, customerId={1}", deviceId, customerId);
            return GetFavoritesInGroup(deviceId, customerId, favoriteGroupId);
        }

        /// <summary>
        /// Gets FavoriteGroups for a Customer.  This list does NOT include each group's associated Favorites.
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <returns>List of FavoriteGroups</returns>
        public IList<FavoriteGroup> GetFavoriteGroupsForCustomer_Online(Guid deviceId, Guid customerId)
        {
            Log.DebugFormat("GetFavoriteGroupsForCustomer_Online called: deviceId={0}, customerId={1}", deviceId, customerId);
            return GetFavoriteGroupsForCustomer(deviceId, customerId);
        }

        /// <summary>
        /// Saves a favorite for a customer or inserts a new favorite. 
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favorite">Customer Favorite</param>
        /// <returns>True Or False</returns>
        public bool SaveFavorite_Online(Guid deviceId, Guid customerId, FavoriteMenuItem favorite)
        {
            Log.DebugFormat("SaveFavorite_Online called, deviceId={0}, favoriteMenuItemId={1}", deviceId, favorite.FavoriteMenuItemId);
            return SaveFavorite(deviceId, customerId, favorite);
        }

        /// <summary>
        /// Deletes a favorite for a customer. 
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteId">Id of favorite to delete</param>
        /// <returns>True Or False</returns>
        public bool DeleteFavorite_Online(Guid deviceId, Guid customerId, Guid favoriteId)
        {
            Log.DebugFormat("DeleteFavorite_Online called, deviceId={0}, favoriteId={1}", deviceId, favoriteId);
            return DeleteFavorite(deviceId, customerId, favoriteId);
        }

        /// <summary>
        /// Saves a favorite group for a customer or inserts a new group. 
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteGroup">Customer FavoriteGroup</param>
        /// <returns>True Or False</returns>
        public bool SaveFavoriteGroup_Online(Guid deviceId, Guid customerId, FavoriteGroup favoriteGroup)
        {
            Log.DebugFormat("SaveFavoriteGroup_Online called: deviceId={0}, favoriteGroupId={1}", deviceId, favoriteGroup.FavoriteGroupId);
            return SaveFavoriteGroup(deviceId, customerId, favoriteGroup);
        }

        /// <summary>
        /// This method maintains the customer's favorites by deleting favorites for a customer. 
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteGroupId">Id of Group to be deleted</param>
        /// <param name="cascade">Delete all associated favorites</param>
        /// <returns>True Or False</returns>
        public bool DeleteFavoriteGroup_Online(Guid deviceId, Guid customerId, Guid favoriteGroupId, bool cascade)
        {
            Log.DebugFormat("DeleteFavoriteGroup_Online called: deviceId={0}. favoriteGroupId={1}, cascade={2}", deviceId, favoriteGroupId, cascade);
            return DeleteFavoriteGroup(deviceId, customerId, favoriteGroupId, cascade);
        }

        /// <summary>
        /// Adds a Favorite to an existing FavoriteGroup.
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <param name="groupId">FavoriteGroup identifier</param>
        /// <returns>True or False</returns>
        public bool AddFavoriteToGroup_Online(Guid deviceId, Guid customerId, Guid favoriteId, Guid groupId)
        {
            Log.DebugFormat("AddFavoriteToGroup_Online called: deviceId = {0}, favoriteId={1}, groupId={2}", deviceId, favoriteId, groupId);
            return AddFavoriteToGroup(deviceId, customerId, favoriteId, groupId);
        }

        /// <summary>
        /// Removes a Favorite from an existing FavoriteGroup.
        /// This is a special function that calls a method that doesn't require authentication, 
        /// which is only supported on sites that have requested it
        /// </summary>
        /// <param name="deviceId">id for the device</param>
        /// <param name="customerId">id of the customer</param>
        /// <param name="favoriteId">Favorite identifier</param>
        /// <param name="groupId">FavoriteGroup identifier</param>
        /// <returns>True or False</returns>
        public bool RemoveFavoriteFromGroup_Online(Guid deviceId, Guid customerId, Guid favoriteId, Guid groupId)
        {
            Log.DebugFormat("RemoveFavoriteFromGroup_Online called: deviceId = {0}, favoriteId={1}, groupId={2}", deviceId, favoriteId, groupId);
            return RemoveFavoriteFromGroup(deviceId, customerId, favoriteId, groupId);
        }
        #endregion

    }
}
