/*
 * Session sanitizer that sets every order item whose quantity is exactly zero back to one, first
 * across the session's checks and then across the unsubmitted order; null sessions, checks and
 * item lists are skipped.
 */
using Renrotec.DAL.DTO.OrderItems;
namespace Renrotec.Common.Session
{
    class OrderItemQuantityZero : ISessionSanitizer
    {
        public void Sanitize(UserSession session)
        {
            if (session?.Checks != null)
            {
                foreach (var check in session.Checks)
                {
                    if (check?.OrderItems != null)
                    {
                        foreach (var oi in check.OrderItems)
                        {
                            // Only an exact zero matches: 0.00m equals decimal.Zero and becomes 1,
                            // while a quantity such as -1 or 0.5 is left alone.
                            if (oi.Quantity == decimal.Zero)
                            {
                                oi.Quantity = decimal.One; //OI has costed $0, let's put the count back to 1
                            }
                        }
                    }
                }
            }
            if (session?.Order?.OrderItems != null)
            {
                foreach (OrderItem oi in session.Order.OrderItems)
                {
                    if (oi.Quantity == decimal.Zero)
                    {
                        oi.Quantity = decimal.One; //OI has costed $0, let's put the count back to 1
                    }
                }
            }
        }
    }
}
