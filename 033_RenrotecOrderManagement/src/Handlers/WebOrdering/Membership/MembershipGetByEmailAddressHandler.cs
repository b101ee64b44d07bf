/*
 * Returns one customer found by email address. The token is deserialized to a WebOrderingCustomer
 * and its EmailAddress is guarded; the manager then looks the customer up and AutoMapper converts
 * the Customer to the web-ordering shape. Requests reach it only when their type equals
 * "membership/getbyemailaddress" exactly, and non-generic callers go through the explicit Handle
 * overload.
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

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Membership
{
    public class MembershipGetByEmailAddressHandler : IWebOrderHandler<WebOrderingCustomer>
    {
        private readonly ICustomerManager _customerManager;

        private const string HandlerType = "membership/getbyemailaddress";

        public MembershipGetByEmailAddressHandler(ICustomerManager customerManager)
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

            // Only EmailAddress is read from the body; other submitted fields do not affect the
            // lookup.
            customer.EmailAddress
                .ThrowIfNull(CommonResource.webordering_invalid_email);

            // Apart from its handler type, this flow is the same as in MembershipGetHandler, which
            // also looks customers up by email address.
            customer = Mapper.Map<Customer, WebOrderingCustomer>(
                    this._customerManager.GetCustomerByEmailAddress(customer.EmailAddress, Guid.Empty));
            return customer;
        }
        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
