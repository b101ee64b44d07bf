/*
 * Creates a web-ordering customer. The typed Handle deserializes the token, gives it a new
 * CustomerId when none was supplied, maps the WebOrderingCustomer to the data-layer Customer,
 * passes it to the customer manager's Create and maps the stored result back. The two AutoMapper
 * mappings run in opposite directions, so both pairs must be configured. CanHandle matches only
 * "membership/create" exactly, and the non-generic Handle forwards here.
 */
using System;
using AutoMapper;
using Renrotec.DAL.DTO.Customer;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Membership
{
    public class MembershipCreateHandler : IWebOrderHandler<WebOrderingCustomer>
    {
        private readonly ICustomerManager _customerManager;

        private const string HandlerType = "membership/create";

        public MembershipCreateHandler(ICustomerManager customerManager)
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

        public WebOrderingCustomer Handle(JToken token)
        {
            var customer = token?.ToObject<WebOrderingCustomer>();

            // This assumes that the Web API Implementor follows the basic rule of
            // generating a new ID for the new data
            if (customer.CustomerId == Guid.Empty)
            {
                // A non-empty id sent by the client is kept as it is; only Guid.Empty, which is
                // what an id field omitted from the JSON deserializes to, gets replaced.
                customer.CustomerId = Guid.NewGuid();
            }
            var customerData = Mapper.Map<WebOrderingCustomer, Customer>(customer);

            // The response is built from what Create returns, so any values the manager sets while
            // saving reach the caller.
            customer = Mapper.Map<Customer, WebOrderingCustomer>(this._customerManager.Create(customerData, Guid.Empty));

            return customer;
        }

        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
