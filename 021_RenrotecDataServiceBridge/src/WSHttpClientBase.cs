/*
 * Builds, once per sender instance, the WS-HTTP binding and the credential flag that every sender
 * subclass reuses for its calls, both taken from data service settings.
 */
using System;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;

namespace Renrotec.DataService.Bridge
{
    public class WsHttpClientBase
    {
        protected readonly WSHttpBinding _wsHttpBinding;
        protected readonly bool _sendUserPassword;

        public WsHttpClientBase()
        {
            var messageSecurityClientCredentialType = DataServiceSettings.MessageSecurityClientCredentialType;
            if (!string.IsNullOrEmpty(messageSecurityClientCredentialType))
            {
                // The match ignores case, so "UserName" or "USERNAME" turn it on; any other value,
                // or an empty or missing setting, leaves it false.
                _sendUserPassword = (messageSecurityClientCredentialType.ToLower() == "username");
            }

            var securityMode = DataServiceSettings.SecurityMode;

            // None and Transport take the factory binding unchanged;
            // TransportWithMessageCredential also requires username message credentials.
            switch (securityMode)
            {
                case SecurityMode.None:
                    _wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    break;

                case SecurityMode.Transport:
                    _wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    break;

                case SecurityMode.TransportWithMessageCredential:
                    _wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    _wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                    break;

                default:
                    // For any other mode construction throws, so the sender's Instance getter
                    // throws too and leaves _instance null, which means the next access tries
                    // again.
                    throw new NotSupportedException(securityMode.ToString());
            }
        }
    }
}
