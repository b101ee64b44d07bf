/*
 * Extends INamedPayment with card details: guest name, card number and type, approval and
 * ReferencCode codes, and offline status.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
    public interface ICardPayment : INamedPayment
    {
        string GuestName { get; set; }
        string CardNumber { get; set; }
        string CardType { get; set; }
        string ApprovalCode { get; set; }
        string ReferencCode { get; set; }
        OfflineStatusType OfflineStatus { get; set; }
    }
}
