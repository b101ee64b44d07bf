/*
 * Payment contract with a free-text name string for the payment added.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
	using CyvoFen.Core.DTO.Reporting.User;

	public interface INamedPayment : IPayment
	{
		string PaymentName { get; set; }
	}
}
