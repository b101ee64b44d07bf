/*
 * Result telling whether a password reset email was sent.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingResetPassword
    {
        public bool EmailSent { get; set; }
    }
}
