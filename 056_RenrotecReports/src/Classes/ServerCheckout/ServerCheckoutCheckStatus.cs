/*
 * Nests two enums: check status (Closed, Open or All) and check tense (Owned or Assigned).
 */
namespace Renrotec.Reports.Classes.ServerCheckout
{
    public class ServerCheckoutCheckStatus
    {
        public enum CheckStatus
        {
            Closed,
            Open,
            All
        }

        public enum CheckTense
        {
            Owned,
            Assigned
        }
    }
}
