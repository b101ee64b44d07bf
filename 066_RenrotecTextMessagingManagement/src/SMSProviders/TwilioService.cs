/*
 * Sends texts through Twilio. Initialize reads the account SID, auth token and sender number from
 * settings into a private ServiceParameters, preferring the server site's text-message number as
 * sender. SendMessage uses those values to create the message and reports its SID, or the
 * exception text, in a SendMessageResult.
 */
using System;
using System.Net;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.TextMessagingManagement.Model;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace Renrotec.TextMessagingManagement.SMSProviders
{
	public class TwilioService : ISMSService
	{
		private const string ACCOUNT = "Twilio.AccountSID";
		private const string TOKEN = "Twilio.AuthToken";
		private const string SENDER = "Twilio.PhoneFrom";

		/// <summary>
		/// Null until Initialize runs. If SendMessage is called earlier, it throws inside its try
		/// block and returns a failed result.
		/// </summary>
		private ServiceParameters _serviceParamaters;

		public void Initialize()
		{
			_serviceParamaters = new ServiceParameters();

			var serverSite = ApplicationSettings.ServerSite;

			// Values come from the Payment settings section. A missing or empty value leaves the
			// property null.
			var setting = SystemSettings.Instance.GetSetting("Payment", ACCOUNT);
			if (setting != null && !string.IsNullOrEmpty(setting.Value))
			{
				_serviceParamaters.Account = setting.Value;
			}

			setting = SystemSettings.Instance.GetSetting("Payment", TOKEN);
			if (setting != null && !string.IsNullOrEmpty(setting.Value))
			{
				_serviceParamaters.Token = setting.Value;
			}

            // First use site phone number
            // if null, use SMS service number
            if (!string.IsNullOrEmpty(serverSite.TextMessagePhoneNumber))
            {
                _serviceParamaters.Sender = serverSite.TextMessagePhoneNumber;
                // Returning here skips the Twilio.PhoneFrom setting, so a non-empty site number
                // always wins.
                return;
            }

            setting = SystemSettings.Instance.GetSetting("Payment", SENDER);
			if (setting != null && !string.IsNullOrEmpty(setting.Value))
			{
				_serviceParamaters.Sender = setting.Value;
			}
		}

		public SendMessageResult SendMessage(SendMessageRequest request)
		{
			var result = new SendMessageResult();

			try
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				// Credentials are applied again on every send, before the create call.
				TwilioClient.Init(_serviceParamaters.Account, _serviceParamaters.Token);

				var message = MessageResource.Create(
						   to: new PhoneNumber(request.Receiver),
						   from: new PhoneNumber(_serviceParamaters.Sender),
						   body: request.Message); 

				result.Data = message.Sid;
				result.IsSuccess = true;
			}
			catch (Exception ex)
			{
				// Any failure, such as an invalid number or missing credentials, is reported here
				// instead of being thrown.
				result.Data = ex.Message;
				result.IsSuccess = false;
			}

			return result;
		}
	}
}
