/*
 * Account, token and sender number a provider loads before it sends.
 */
namespace Renrotec.TextMessagingManagement.Model
{
	public class ServiceParameters
	{
		public string Account { get; set; }
		public string Token { get; set; }
		public string Sender { get; set; }

	}
}
