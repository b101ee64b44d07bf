/*
 * Payment option interfaces; Native shares None's value 0, the default.
 */
namespace Renrotec.DAL.DTO.Payments
{
    public enum PaymentOptionInterface
    {
        None =0,
        PMS =1,
        AddNew = 2,
        DueBill = 3,
        InternalCompoundInterface = 4,
        UCPayments = 5,
        Native = None
    }
}
