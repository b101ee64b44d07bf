/*
 * Finds every customer who shares a phone number and returns each one in full. The token is read
 * as a list whose first entry supplies the phone, and the manager returns matching summaries. The
 * CustomerId of each summary is then fetched again as a full Customer, and the resulting list is
 * mapped to WebOrderingCustomer entries. Unlike its sibling handlers it is typed on an array, so
 * both the typed and the explicit object Handle return WebOrderingCustomer[].
 */
using System;
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Customer;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System.Linq;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Membership
{
    public class MembershipGetByPhoneNumberHandler : IWebOrderHandler<WebOrderingCustomer[]>
    {
        private readonly ICustomerManager _customerManager;

        private const string HandlerType = "membership/getbyphonenumber";

        public MembershipGetByPhoneNumberHandler(ICustomerManager customerManager)
        {
            this._customerManager = customerManager
                .ThrowIfNull(nameof(customerManager));
        }

        #region IWebOrderHandler Members
        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string
                .Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingCustomer[] Handle(JToken token)
        {
            // The body is expected to be a JSON array. Entries after the first are ignored, so two
            // objects with different Phone values search only for the first one.
            var customer = token?.ToObject<List<WebOrderingCustomer>>().FirstOrDefault();

            customer.Phone
                .ThrowIfNull(CommonResource.webordering_invalid_phone_number);

            var customerList = this._customerManager.GetCustomersByPhoneNumber(customer.Phone, Guid.Empty).ToList();

            // An empty match list ends the request with the data-not-found message instead of
            // returning an empty array.
            customerList.ThrowIf(c => c.Count.Equals(0), CommonResource
                .webordering_data_not_found);

            var customers = new List<Customer>();

            // This makes one extra manager call per match: three customers on one phone mean one
            // search plus three GetCustomerByCustomerId calls, and the output keeps the order of
            // the search results.
            foreach (var custSummary in customerList)
            {
                customers.Add(this._customerManager.GetCustomerByCustomerId(custSummary.CustomerId, Guid.Empty));
            }
            var mappedCustomers = Mapper.Map<List<WebOrderingCustomer>>(customers);

            return mappedCustomers.ToArray();
        }
        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
