/*
 * Contract for SMS senders: Initialize loads settings, then SendMessage sends.
 */
using Renrotec.TextMessagingManagement.Model;

namespace Renrotec.TextMessagingManagement
{
	public interface ISMSService
    {
        void Initialize();
		SendMessageResult SendMessage(SendMessageRequest request);
    }
}
