using System.Linq;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
namespace Renrotec.Common.Session
{
    class RemoveNullItems : ISessionSanitizer
    {
        /// <summary>
        /// To help us guard against a lot of null references we have tried to assume that the JSON serializer will automatically create 
        /// empty collections, but the JSON was serializing to null a majority of the time.
        /// </summary>
        /// <param name="session"></param>
        public void Sanitize(UserSession session)
        {
            // Null entries are removed in place, which keeps the same list instances.
            if (session.Order?.OrderItems != null)
            {
                session.Order.OrderItems.RemoveAll(oi => oi == null);
            }

            if (session.Checks != null)
            {
                foreach (var check in session.Checks)
                {
                    // Null checks are skipped rather than removed.
                    check?.OrderItems?.RemoveAll(oi => oi == null);
                }
            }

            // Only the adjustments of order items are filtered, not those of check items. Unlike
            // the lines above, this replaces the list with a new one.
            if (session.Order?.OrderItems != null)
            {
                foreach (OrderItem oi in session.Order.OrderItems)
                {
                    if (oi != null && oi.OrderItemAdjustments != null)
                    {
                        oi.OrderItemAdjustments = oi.OrderItemAdjustments.Where(oia => oia != null).ToList();
                    }
                }
            }
        }
    }
}
