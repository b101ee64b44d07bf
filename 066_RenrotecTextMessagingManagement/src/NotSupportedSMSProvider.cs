/*
 * Fallback service the factory returns for any unrecognised provider. Both members throw
 * NotSupportedException, so callers get an exception instead of a failed SendMessageResult.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.TextMessagingManagement.Model;

namespace Renrotec.TextMessagingManagement
{
	public class NotSupportedSMSProvider : ISMSService
	{
		public void Initialize()
		{
			throw new NotSupportedException(CommonResource.this_feature_is_not_yet_available_for_your_sms_provider);
		}

		public SendMessageResult SendMessage(SendMessageRequest request)
		{
			throw new NotSupportedException(CommonResource.sms_provider_is_not_yet_available);
		}
		
	}
}
