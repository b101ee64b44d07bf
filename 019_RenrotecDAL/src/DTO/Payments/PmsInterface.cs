/*
 * Choice of PMS interface; None (0) is the default, Fidelio is 1.
 */
namespace Renrotec.DAL.DTO.Payments
{
    public enum PmsInterface
    {
        None =0,
        Fidelio = 1
    }
}
