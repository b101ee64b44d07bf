/*
 * Holds a customer code, user name and password, set together by the constructor; the public
 * setters still allow later changes.
 */
namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    public class RequestAuthentication
    {
        public string CustomerCode { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public RequestAuthentication(string customerCode, string userName, string password)
        {
            CustomerCode = customerCode;
            UserName = userName;
            Password = password;
        }
    }
}
