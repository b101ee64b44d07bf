/*
 * Chooses the SMS implementation from the SMSProvider system setting. The stored name is parsed
 * into the enum and then mapped to a service. Twilio is the only real provider; anything else
 * falls back to the unsupported one.
 */
using System;
using Renrotec.Common.Utils;
using Renrotec.TextMessagingManagement.SMSProviders;

namespace Renrotec.TextMessagingManagement
{
	public class SMSProviderFactory
	{
		public enum SMSProvider
		{
			Unsupported = 0,
			Twilio = 1
		}

		public static ISMSService GetConfiguredSMSProvider()
		{
			var smsProvider = "";
			var setting = SystemSettings.Instance.GetSetting("SMSProvider", "SMSProvider");
			
			if (setting != null && !string.IsNullOrEmpty(setting.Value))
			{
				smsProvider = setting.Value;
			}

			// The parse ignores case, so "twilio" or "1" gives Twilio. An empty or unknown name
			// leaves provider at 0, Unsupported.
			Enum.TryParse(smsProvider, true, out SMSProvider provider);

			return GetSMSService(provider); 
		}

		public static ISMSService GetSMSService(SMSProvider sMSProvider)
		{
			if (sMSProvider == SMSProvider.Twilio)
			{
				return new TwilioService();
			}
			else
			{
				return new NotSupportedSMSProvider();
			}
		}
	}
}
