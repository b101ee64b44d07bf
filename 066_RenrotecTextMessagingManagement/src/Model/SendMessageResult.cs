/*
 * Outcome of a send: success flag plus message id or error text.
 */
namespace Renrotec.TextMessagingManagement.Model
{
	public class SendMessageResult
	{
		public bool IsSuccess { get; set; }
		public string Data { get; set; }
	}
}
