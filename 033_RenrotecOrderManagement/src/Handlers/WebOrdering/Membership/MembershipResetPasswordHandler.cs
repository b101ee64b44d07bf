/*
 * Starts a password reset for a web-ordering customer. The token is deserialized as a
 * WebOrderingCustomer and only its EmailAddress is used; the customer manager's
 * RequestPasswordReset is called and a WebOrderingResetPassword reply is returned. It matches
 * "membership/resetpassword" and, unlike the other membership handlers, returns no customer data
 * and uses no AutoMapper mapping.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Membership
{
    public class MembershipResetPasswordHandler : IWebOrderHandler<WebOrderingResetPassword>
    {
        private readonly ICustomerManager _customerManager;

        private const string HandlerType = "membership/resetpassword";

        public MembershipResetPasswordHandler(ICustomerManager customerManager)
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

        public WebOrderingResetPassword Handle(JToken token)
        {
            // The body shares the customer shape, so clients send an object that carries at least
            // an email address field.
            var customer = token?.ToObject<WebOrderingCustomer>();

            customer.EmailAddress
                .ThrowIfNull(CommonResource.webordering_invalid_email);

            this._customerManager.RequestPasswordReset(customer.EmailAddress);

            // EmailSent is set to true whenever RequestPasswordReset returns without throwing; the
            // handler reads no result from the manager.
            return new WebOrderingResetPassword
            {
                EmailSent = true
            };
        }
        #endregion
        object IWebOrderHandler.Handle(JToken token) => this.Handle(token);
    }
}
