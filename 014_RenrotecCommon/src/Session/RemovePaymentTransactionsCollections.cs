/*
 * Session sanitizer that clears PaymentTransactions on every payment applied to the session's
 * checks; checks with no applied payments are skipped, and pre-authorizations and reference checks
 * are not touched.
 */
using Renrotec.DAL.DTO.Payments;
namespace Renrotec.Common.Session
{
    class RemovePaymentTransactionsCollections : ISessionSanitizer
    {
        public void Sanitize(UserSession session)
        {
            if (session.Checks != null)
            {
                foreach (Check c in session.Checks)
                {
                    if (c.AppliedPayments != null)
                    {
                        foreach (Payment tp in c.AppliedPayments)
                        {
                            tp.PaymentTransactions = null;
                        }
                    }
                }
            }

        }
    }
}
