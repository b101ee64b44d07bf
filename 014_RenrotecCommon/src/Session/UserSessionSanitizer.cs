/*
 * Runs four session sanitizers in a fixed order. Reference checks leave Checks first, so the later
 * passes, which walk only Checks and the order, skip them. Null items are removed before zero
 * quantities are reset.
 */
using System.Collections.Generic;

namespace Renrotec.Common.Session
{
    public static class UserSessionSanitizer
    {
        private static List<ISessionSanitizer> _sanitizers = new List<ISessionSanitizer>
        {
            new MoveReferenceChecksTotheReferenceChecksCollection(),
            new RemovePaymentTransactionsCollections(),
            new RemoveNullItems(),
            new OrderItemQuantityZero()
        };


        public static void Sanitize(UserSession session)
        {
            foreach (ISessionSanitizer s in _sanitizers)
            {
                s.Sanitize(session);
            }
        }
    }
}
