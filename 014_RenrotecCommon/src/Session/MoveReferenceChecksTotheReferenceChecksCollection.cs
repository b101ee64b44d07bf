using System.Linq;

namespace Renrotec.Common.Session
{
    class MoveReferenceChecksTotheReferenceChecksCollection : ISessionSanitizer
    {

        /// <summary>
        /// A null Checks is skipped, but ReferenceChecks must not be null when a reference-only
        /// check is present.
        /// </summary>
        public void Sanitize(UserSession session)
        {
            if (session.Checks != null)
            {
                foreach (var check in session.Checks.ToList())
                {
                    // Each match is removed from Checks and appended to ReferenceChecks, so it
                    // then sits in exactly one of the two lists.
                    if (check.ForReferenceOnly)
                    {
                        //this will change the list it's enumerating over hence the call to ToList() above.
                        session.Checks.Remove(check);
                        session.ReferenceChecks.Add(check);
                    }
                }
            }
        }
    }
}
