using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DataService.Agent.MembershipDataService;
using log4net;
using System;
using System.Linq;
using System.Data.Services.Client;
using System.Reflection;
using System.Collections.Generic;
using Customer = Renrotec.DAL.DTO.Customer.Customer;
using Renrotec.Common.Utils;


namespace Renrotec.DataService.Agent
{
    /// <summary>
    /// Static gateway between local customer DTOs and the membership data service. Every public and
    /// private call opens its own Enterprise context, so no entity tracking or cached state
    /// survives from one call to the next. Errors are logged and then rethrown unchanged.
    /// </summary>
    public sealed class CustomerCloudRepository
    {
        #region field definitions

        /// <summary>
        /// Used for debugging purposes.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used for errors.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region public interface
        /// <summary>
        /// Fetches a customer object from the enterprise data service based on the specified customer ID.
        /// </summary>
        /// <param name="id">Unique ID of the customer.</param>
        /// <returns>Customer object if found; null otherwise.</returns>
        public static Customer RetrieveCustomerById(Guid id)
        {
            try
            {
                Customer customer = null;
                // The type pattern also acts as the null check. When no customer has this id,
                // nothing is converted and the method returns null.
                if (FetchCustomerById(id) is MembershipDataService.Customer entity)
                {
                    customer = Convert(entity);
                }
                return customer;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer object from the enterprise data service based on the specified customer email address.
        /// </summary>
        /// <param name="email">Email address of the customer.</param>
        /// <returns>Customer object if found; null otherwise.</returns>
        public static Customer RetrieveCustomerByEmail(string email)
        {
            Log.DebugFormat("RetrieveCustomerByEmail: {0}", email);
            try
            {
                Customer customer = null;
                // An empty string is rejected the same way as null. The exception is caught below,
                // logged and rethrown.
                if (string.IsNullOrEmpty(email))
                {
                    throw new ArgumentNullException("email");
                }
                if (FetchCustomerByEmail(email) is MembershipDataService.Customer entity)
                {
                    customer = Convert(entity);
                }
                return customer;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer object from the enterprise data service based on the specified Account Number
        /// </summary>
        /// <param name="account">Account Number of the customer.</param>
        /// <returns>Customer object if found; null otherwise.</returns>
        public static Customer RetrieveCustomerByAccount(string account)
        {
            try
            {
                Customer customer = null;
                // An empty string is rejected the same way as null.
                if (string.IsNullOrEmpty(account))
                {
                    throw new ArgumentNullException("account");
                }
                if (FetchCustomerByAccount(account) is MembershipDataService.Customer entity)
                {
                    customer = Convert(entity);
                }
                return customer;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// Fetches a customer object from the enterprise data service based on the specified customer phone number.
        /// </summary>
        /// <param name="phone">Phone number of the customer.</param>
        /// <returns>Customer object if found; null otherwise.</returns>
        public static List<Customer> RetrieveCustomerByPhone(string phone)
        {
            try
            {
                List<Customer> customers = new List<Customer>();
                // An empty string is rejected the same way as null.
                if (string.IsNullOrEmpty(phone))
                {
                    throw new ArgumentNullException("phone");
                }
                // The fetch returns a list, so the pattern always matches. When no customer has
                // the phone number, the result is an empty list, not null.
                if (FetchCustomerByPhone(phone) is IEnumerable<MembershipDataService.Customer> entities)
                {
                    foreach (MembershipDataService.Customer entity in entities)
                    {
                        Customer customer = Convert(entity);
                        customers.Add(customer);
                    }
                }
                return customers;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the specified customer to the enterprise data service.  This method will manage whether to insert or update the customer.
        /// </summary>
        /// <param name="customer">Customer to save</param>

        public static void SaveCustomer(Customer customer)
        {
            // customer must not be null. It is dereferenced here, outside the try, so a null
            // argument fails without going through the error log.
            Log.DebugFormat("SavingCustomer: {0}", customer.EmailAddress);
            try
            {
                // This is a separate round trip before the insert or update, so the choice between
                // the two can go stale if another client changes the record in between. The lookup
                // filters only on CustomerId, not on AccountId.
                if (!IsExisting(customer.CustomerId))
                {
                    CreateCustomer(Convert(customer));
                }
                else
                {
                    UpdateCustomer(Convert(customer));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        public static void DeleteCustomer(Customer customer)
        {
            try
            {
                // Deletion goes by CustomerId only; the other fields of the DTO are ignored.
                DeleteCustomer(customer.CustomerId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        #endregion

        #region non-public members

        /// <summary>
        /// Creates the specified customer in the enterprise data service.
        /// </summary>
        /// <param name="entity">Customer to create.</param>
        private static void CreateCustomer(MembershipDataService.Customer entity)
        {
            try
            {
                var context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl)) { UsePostTunneling = true }; // work with firewall
                // These creation fields are set here and replace whatever the DTO carried. The
                // caller cannot choose the account, site or creation time of a new customer.
                entity.AccountId = DataServiceSettings.AccountId;
                entity.CreatedSiteId = ApplicationSettings.SiteServerId;
                entity.CreatedDate = DateTime.UtcNow;
                // A new record starts with LastModifiedOn equal to CreatedDate.
                entity.LastModifiedOn = entity.CreatedDate;
                // Replaces any timestamp copied from the DTO with a new eight-byte array.
                entity.Timestamp = new byte[8];
                context.AddToCustomers(entity);
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }

            Log.DebugFormat("CreatedCustomer: {0}", entity.EmailAddress);
        }

        /// <summary>
        /// Updates the specified customer in the enterprise data service.
        /// </summary>
        /// <param name="entity">Customer to update.</param>
        private static void UpdateCustomer(MembershipDataService.Customer entity)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl)) { UsePostTunneling = true }; // work with firewall
                // The customer must be loaded through this same context. UpdateObject and
                // SaveChanges only act on entities this context is tracking. When no customer has
                // the id, nothing is sent, no exception is raised, and the debug line below still
                // reports the update.
                var update = FetchCustomerById(context, entity.CustomerId);
                if (update != null)
                {
                    // Only these fields are copied from the caller. AccountId, CreatedSiteId,
                    // CreatedDate and Timestamp keep the values already stored on the service.
                    update.CustomerId = entity.CustomerId;
                    update.AccountNumber = entity.AccountNumber;
                    update.LoginName = entity.LoginName;
                    update.FirstName = entity.FirstName;
                    update.LastName = entity.LastName;
                    update.Password = entity.Password;
                    update.Birthday = entity.Birthday;
                    update.EmailAddress = entity.EmailAddress;
                    update.Address1 = entity.Address1;
                    update.Address2 = entity.Address2;
                    update.City = entity.City;
                    update.State = entity.State;
                    update.Zip = entity.Zip;
                    update.Phone = entity.Phone;
                    // Favorites is always overwritten. A DTO with no favourites is converted to an
                    // empty string, so saving it clears the stored favourites.
                    update.Favorites = entity.Favorites;
                    // This uses UTC, as CreateCustomer stamps CreatedDate and
                    // LastModifiedOn with UtcNow.
                    update.LastModifiedOn = DateTime.UtcNow;
                    context.UpdateObject(update);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }

            Log.DebugFormat("UpdatedCustomer: {0}", entity.EmailAddress);

        }


        private static void DeleteCustomer(Guid customerId)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl)) { UsePostTunneling = true }; // work with firewall
                // When no customer has this id, the call sends nothing and raises no error. The
                // debug line is still written.
                var delete = FetchCustomerById(context, customerId);
                if (delete != null)
                {
                    context.DeleteObject(delete);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }

            Log.DebugFormat("DeletedCustomer: {0}", customerId);
        }

        /// <summary>
        /// Checks whether the specified customer exists in the enterprise data service.
        /// </summary>
        /// <param name="id">ID of the customer to search for existence.</param>
        /// <returns>True, if the customer exists; false otherwise.</returns>
        private static bool IsExisting(Guid id)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl));
                // orderby has no effect on the result; only whether any row matches is used.
                // FirstOrDefault runs the query against the service.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.CustomerId == id
                                                                                 orderby c.AccountNumber
                                                                                 select c).FirstOrDefault() != null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer from the enterprise data service using the specified enterprise data service context instance
        /// and the specified customer ID.
        /// </summary>
        /// <param name="context">Enterprise data service context.</param>
        /// <param name="id">Customer ID.</param>
        /// <returns>Customer object, if the customer can be found; null otherwise.</returns>
        private static MembershipDataService.Customer FetchCustomerById(Enterprise context, Guid id)
        {
            try
            {
                // This overload takes the caller's context, so the returned entity is tracked by
                // it and can be passed to UpdateObject or DeleteObject.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.CustomerId == id
                                                                                 select c).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer from the enterprise data service using the specified customer ID.
        /// </summary>
        /// <param name="id">Customer ID.</param>
        /// <returns>Customer object, if the customer can be found; null otherwise.</returns>
        private static MembershipDataService.Customer FetchCustomerById(Guid id)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl));
                // This overload uses a throwaway context and suits read-only lookups. The entity
                // it returns is not tracked by any context used later.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.CustomerId == id
                                                                                 select c).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches the customers from the enterprise data service using the specified phone number.
        /// </summary>
        /// <param name="phone">Phone number of the customer.</param>
        /// <returns>List of the customers found.</returns>
        private static IEnumerable<MembershipDataService.Customer> FetchCustomerByPhone(string phone)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl));
                // ToList runs the query at once, so a service error surfaces inside this try. An
                // empty list is returned when nothing matches, never null.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.Phone == phone && c.AccountId == DataServiceSettings.AccountId
                                                                                 select c)
                                                                                 .ToList();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer from the enterprise data service using the specified Account Number.
        /// </summary>
        /// <param name="account">Account Number of the customer.</param>
        /// <returns>Customer object, if the customer can be found; null otherwise.</returns>
        private static MembershipDataService.Customer FetchCustomerByAccount(string account)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl));
                // Results are limited to the configured AccountId. An account number used under
                // another account is not found.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.AccountNumber == account && c.AccountId == DataServiceSettings.AccountId
                                                                                 select c)
                                                                                 .FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a customer from the enterprise data service using the specified email address.
        /// </summary>
        /// <param name="email">Email address of the customer.</param>
        /// <returns>Customer object, if the customer can be found; null otherwise.</returns>
        private static MembershipDataService.Customer FetchCustomerByEmail(string email)
        {
            try
            {
                Enterprise context = new Enterprise(new Uri(DataServiceSettings.MembershipDataServiceUrl));
                // Also limited to the configured AccountId. Only the first match is returned if
                // several customers share the address.
                return new DataServiceCollection<MembershipDataService.Customer>(from c in context.Customers
                                                                                 where c.EmailAddress == email && c.AccountId == DataServiceSettings.AccountId
                                                                                 orderby c.EmailAddress
                                                                                 select c).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the specified enterprise data service customer entity object to customer data transfer object.
        /// </summary>
        /// <param name="entity">Customer entity object instance to convert to a data transfer object.</param>
        /// <returns>Customer data transfer object instance.</returns>
        private static Customer Convert(MembershipDataService.Customer entity)
        {
            Customer customer = null;
            if (entity != null)
            {
                customer = new Customer
                {
                    CustomerId = entity.CustomerId,
                    AccountNumber = entity.AccountNumber,
                    LoginName = entity.LoginName,
                    FirstName = entity.FirstName,
                    LastName = entity.LastName,
                    Password = entity.Password,
                    Birthday = entity.Birthday,
                    EmailAddress = entity.EmailAddress,
                    Address1 = entity.Address1,
                    Address2 = entity.Address2,
                    City = entity.City,
                    State = entity.State,
                    Zip = entity.Zip,
                    Phone = entity.Phone,
                    LastModifiedOn = entity.LastModifiedOn,
                    Timestamp = entity.Timestamp,
                    CreatedDate = entity.CreatedDate,
                    CreatedSiteId = entity.CreatedSiteId,
                    AccountId = entity.AccountId
                };
                // Favourites are stored as a JSON string read with ASCII encoding. When the string
                // is empty, or a list inside it is null or empty, the DTO keeps its own default
                // for that list.
                if (!string.IsNullOrEmpty(entity.Favorites))
                {
                    CustomerFavorite customerFavoriteInstance = JsonSerializationUtility.DeserializeObject<CustomerFavorite>(
                        System.Text.Encoding.ASCII, entity.Favorites);
                    if (customerFavoriteInstance != null)
                    {
                        if (customerFavoriteInstance.FavoriteMenuItems != null && customerFavoriteInstance.FavoriteMenuItems.Count > 0)
                        {
                            customer.FavoriteMenuItems = customerFavoriteInstance.FavoriteMenuItems;
                        }
                        if (customerFavoriteInstance.FavoriteGroups != null && customerFavoriteInstance.FavoriteGroups.Count > 0)
                        {
                            customer.FavoriteGroups = customerFavoriteInstance.FavoriteGroups;
                        }
                    }
                }
            }
            return customer;
        }

        /// <summary>
        /// Converts the specified customer data transfer object to an enterprise data service customer entity object.
        /// </summary>
        /// <param name="dto">Customer data transfer object instance to convert to an enterprise data service customer entity
        /// object.</param>
        /// <returns>Customer enterprise data service entity object instance.</returns>
        private static MembershipDataService.Customer Convert(Customer dto)
        {
            MembershipDataService.Customer entity = null;
            if (dto != null)
            {
                entity = new MembershipDataService.Customer
                {
                    CustomerId = dto.CustomerId,
                    LoginName = dto.LoginName,
                    AccountNumber = dto.AccountNumber,
                    FirstName = dto.FirstName,
                    LastName = dto.LastName,
                    Password = dto.Password,
                    Birthday = dto.Birthday,
                    EmailAddress = dto.EmailAddress,
                    Address1 = dto.Address1,
                    Address2 = dto.Address2,
                    City = dto.City,
                    State = dto.State,
                    Zip = dto.Zip,
                    Phone = dto.Phone,
                    LastModifiedOn = dto.LastModifiedOn,
                    Timestamp = dto.Timestamp,
                    CreatedDate = dto.CreatedDate,
                    CreatedSiteId = dto.CreatedSiteId,
                    AccountId = dto.AccountId
                };

                // A CustomerFavorite is serialized only when at least one list has entries.
                // Otherwise Favorites is stored as an empty string.
                if ((dto.FavoriteMenuItems != null && dto.FavoriteMenuItems.Count > 0) ||
                    (dto.FavoriteGroups != null && dto.FavoriteGroups.Count > 0))
                {
                    // The embedded CustomerId is taken from the entity just built, so it matches
                    // dto.CustomerId.
                    CustomerFavorite customerFavorite = new CustomerFavorite
                    {
                        CustomerId = entity.CustomerId
                    };
                    if (dto.FavoriteMenuItems != null && dto.FavoriteMenuItems.Count > 0)
                    {
                        customerFavorite.FavoriteMenuItems.AddRange(dto.FavoriteMenuItems);
                    }
                    if (dto.FavoriteGroups != null && dto.FavoriteGroups.Count > 0)
                    {
                        customerFavorite.FavoriteGroups.AddRange(dto.FavoriteGroups);
                    }
                    // Serialized with ASCII encoding, the same encoding Convert uses when reading
                    // it back.
                    string customerFavoriteSerializedData = JsonSerializationUtility.SerializeObject(System.Text.Encoding.ASCII,
                        customerFavorite);
                    // A null serialization result is stored as an empty string. Favorites is
                    // therefore never null on a converted entity.
                    entity.Favorites = customerFavoriteSerializedData ?? string.Empty;
                }
                else
                {
                    entity.Favorites = string.Empty;
                }
            }
            return entity;
        }

        #endregion
    }
}
