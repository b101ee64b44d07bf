/*
 * Keeps one process-wide in-memory map of customers, keyed by CustomerId, in front of
 * CustomerCloudRepository. GetById reads the map first and goes remote only on a miss. The email,
 * account and phone lookups always query the remote side and then record what came back, so later
 * id lookups for those customers are served locally. Add and Remove let callers put or drop
 * entries directly, and nothing here expires entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DataService.Agent;

namespace Renrotec.MemberManagement.MembershipService1
{
    public class CustomerDataCache
    {
        private static CustomerDataCache _instance;

        private readonly Guid _siteId;
        private readonly Guid _accountId;
        /// <summary>
        /// Creates the single instance on first read; the private constructor makes this the only
        /// way to get one.
        /// </summary>
        public static CustomerDataCache Instance
        {
            get
            {
               
                if (_instance == null)
                {
                    _instance = new CustomerDataCache();
                }

                return _instance;
            }
        }

        private readonly ConcurrentDictionary<Guid, Customer> _customerSet = new ConcurrentDictionary<Guid, Customer>();

        private CustomerDataCache()
        {
            _siteId = ApplicationSettings.SiteServerId;
            _accountId = DataServiceSettings.AccountId;
        }

        /// <summary>
        /// A null remote result is not stored, so an id with no customer is asked for remotely
        /// again on every call.
        /// </summary>
        public Customer GetById(Guid id)
        {
            var customer = CacheGetById(id);

            if (customer != null)
            {
                return customer;
            }

            customer = CustomerCloudRepository.RetrieveCustomerById(id);

            // TryAdd keeps an entry already present under the same id, so when two callers fetch
            // at once the first stored copy stays.
            if (customer != null)
                _customerSet.TryAdd(customer.CustomerId, customer);

            return customer;
        }

        private Customer CacheGetById(Guid id)
        {
            if (_customerSet.ContainsKey(id))
            {
                return _customerSet[id];
            }

            return null;
        }


        public Customer GetByEmail(string email)
        {
            var customer = CustomerCloudRepository.RetrieveCustomerByEmail(email);
            if (customer != null)
                _customerSet.TryAdd(customer.CustomerId, customer);

            return customer;
        }

        private Customer CacheGetByEmail(string email)
        {
            return _customerSet.Values.Where(c => c.EmailAddress == email).FirstOrDefault();
        }

        public Customer GetByAccount(string account)
        {
            var customer =  CustomerCloudRepository.RetrieveCustomerByAccount(account);
            if (customer != null)
                _customerSet.TryAdd(customer.CustomerId, customer);

            return customer;
        }

        private Customer CacheGetByAccount(string account)
        {
            return _customerSet.Values.Where(c => c.AccountNumber == account).FirstOrDefault();
        }

        /// <summary>
        /// Each returned customer is recorded by id. A customer already cached keeps its cached
        /// instance, while the returned list holds the remote copies.
        /// </summary>
        public List<Customer> GetByPhone(string phone)
        {
            var customerDataList = CustomerCloudRepository.RetrieveCustomerByPhone(phone);
            foreach (var cust in customerDataList)
            {
                _customerSet.TryAdd(cust.CustomerId, cust);
            }

            return customerDataList;
        }

        private List<Customer> CacheGetByPhone(string phone)
        {
            return _customerSet.Values.Where(c => c.Phone == phone).ToList();
        }


        /// <summary>
        /// Adding an id that is already present leaves the existing customer in place instead of
        /// replacing it.
        /// </summary>
        public void Add(Customer customer)
        {
            if (!_customerSet.ContainsKey(customer.CustomerId))
            {
                _customerSet.TryAdd(customer.CustomerId, customer);
            }
        }

        /// <summary>
        /// Removal matches on CustomerId only, so any object with the same id evicts the cached
        /// one.
        /// </summary>
        public void Remove(Customer customer)
        {
            if (_customerSet.ContainsKey(customer.CustomerId))
            {
                Customer removeCustomer;
                _customerSet.TryRemove(customer.CustomerId, out removeCustomer);
            }
        }
    }
}
