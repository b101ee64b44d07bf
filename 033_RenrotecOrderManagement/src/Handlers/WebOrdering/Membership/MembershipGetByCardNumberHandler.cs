/*
 * Looks up a customer by loyalty card number. The token is deserialized to a WebOrderingCustomer
 * and only LoyaltyAccount.CardNumber is read from it; the Customer the manager returns is then
 * mapped back to the web-ordering shape. CanHandle matches "membership/getbycardnumber"
 * case-sensitively, and the explicit interface method forwards to the typed Handle.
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
    public class MembershipGetByCardNumberHandler : IWebOrderHandler<WebOrderingCustomer>
    {
        private readonly ICustomerManager _customerManager;

        private const string HandlerType = "membership/getbycardnumber";

        public MembershipGetByCardNumberHandler(ICustomerManager customerManager)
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

            // The whole object is guarded first and reuses the card-number message, so an absent
            // body and a missing card number give their guards the same message.
            customer.ThrowIfNull(CommonResource.webordering_invalid_card_number);

            customer.LoyaltyAccount.CardNumber.ThrowIfNull(CommonResource.webordering_invalid_card_number);

            // Only the card number is sent to the manager; any other fields in the request body
            // play no part.
            customer = Mapper.Map<Customer, WebOrderingCustomer>(
                this._customerManager.GetCustomerByCardNumber(customer.LoyaltyAccount.CardNumber, Guid.Empty));
            return customer;
        }
        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
