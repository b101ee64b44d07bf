/*
 * Queues customer saves and deletes in memory and sends them to CustomerCloudRepository only when
 * Commit is called, either for every queued customer or for a single id. Each queue holds at most
 * one entry per CustomerId. Commit sends all queued saves before any deletes, so a customer queued
 * for both is saved and then deleted. The lookup methods go straight to the remote repository and
 * do not see changes still waiting in the queues.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DataService.Agent;
using log4net;

namespace Renrotec.MemberManagement.MembershipService1
{
    public class CustomerRepository : ICustomerRepository
    {
        /// <summary>
        /// Pending saves and deletes, keyed by CustomerId; entries leave a queue after Commit sends
        /// them or when it is cleared.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Customer> _updated = new ConcurrentDictionary<Guid, Customer>();
        private readonly ConcurrentDictionary<Guid, Customer> _deleted = new ConcurrentDictionary<Guid, Customer>();

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public CustomerRepository(CustomerDataCache ctx)
        {

        }

        public CustomerRepository()
        {
        }

        /// <summary>
        /// Queuing an id that is already pending keeps the first queued object, so a later object
        /// with the same id is not the one sent.
        /// </summary>
        public void Save(Customer customer)
        {
            // Add the key if it does not exist
           

            if (!_updated.ContainsKey(customer.CustomerId))
            {
                _updated.TryAdd(customer.CustomerId, customer);
            }
        }

        public void Delete(Customer customer)
        {
            if (!_deleted.ContainsKey(customer.CustomerId))
            {
                _deleted.TryAdd(customer.CustomerId, customer);
            }
        }

        public void Commit()
        {
            // Snapshotting with ToArray means customers queued while the sends run are not removed
            // below and stay for the next Commit.
            KeyValuePair<Guid, Customer>[] sentUpdates = _updated.ToArray();
            foreach (KeyValuePair<Guid, Customer> pair in sentUpdates)
            {
                CustomerCloudRepository.SaveCustomer(pair.Value);   
            }

            // The sent entries are removed only after every save returns. If one throws, all entries stay
            // queued and are sent again on the next commit, including those already saved.
            foreach (KeyValuePair<Guid, Customer> pair in sentUpdates)
            {
                Customer removedCustomer;
                _updated.TryRemove(pair.Key, out removedCustomer);
            }
            
            // Deletes follow the same send-then-remove order. A throw among the saves stops Commit
            // before any delete is sent.
            KeyValuePair<Guid, Customer>[] sentDeletes = _deleted.ToArray();
            foreach (KeyValuePair<Guid, Customer> pair in sentDeletes)
            {
                CustomerCloudRepository.DeleteCustomer(pair.Value);
            }

            foreach (KeyValuePair<Guid, Customer> pair in sentDeletes)
            {
                Customer removedCustomer;
                _deleted.TryRemove(pair.Key, out removedCustomer);
            }
        }

        /// <summary>
        /// Sends only this customer's pending save and then its pending delete. Each is dequeued
        /// only after its remote call returns, so a throw leaves it queued. An id in neither queue
        /// does nothing.
        /// </summary>
        public void Commit(Guid customerId)
        {
            if (_updated.ContainsKey(customerId))
            {
                CustomerCloudRepository.SaveCustomer(_updated[customerId]);
                
                Customer removedCustomer;
                _updated.TryRemove(customerId, out removedCustomer);

            }

            if (_deleted.ContainsKey(customerId))
            {
                CustomerCloudRepository.DeleteCustomer(_deleted[customerId]);
                Customer removedCustomer;
                _deleted.TryRemove(customerId, out removedCustomer);
           }
        }

        private void ClearUpdatedList()
        {
            _updated.Clear();
        }

        private void ClearDeletedList()
        {
            _deleted.Clear();
        }

        public Customer GetByEmail(string email)
        {
            var customerData = CustomerCloudRepository.RetrieveCustomerByEmail(email);

            return customerData;
        }

        public Customer GetByAccount(string account)
        {
            var customerData = CustomerCloudRepository.RetrieveCustomerByAccount(account);

            return customerData;
        }

        public Customer GetById(Guid id)
        {
            return CustomerCloudRepository.RetrieveCustomerById(id);
        }

        public List<Customer> GetByPhone(string phone)
        {
            return CustomerCloudRepository.RetrieveCustomerByPhone(phone);
        }
    }
}
