/*
 * Carries one outgoing text: the receiver's phone number and the message body.
 */
namespace Renrotec.TextMessagingManagement.Model
{ 
	public class SendMessageRequest
	{
		public SendMessageRequest(string receiver, string message)
		{
			Receiver = receiver;
			Message = message;
		}
		public string Receiver { get; set; }
		public string Message { get; set; }
	}
}
