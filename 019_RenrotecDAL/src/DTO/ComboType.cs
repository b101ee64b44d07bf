/*
 * Four combo pricing kinds with explicit values 0 to 3, none aliasing another.
 */
namespace Renrotec.DAL.DTO
{
    public enum ComboType
    {
        DiscountedPrice = 0,
        PrevailingPrice = 1,
        Discount = 2,
        Prevailing = 3
    }
}
