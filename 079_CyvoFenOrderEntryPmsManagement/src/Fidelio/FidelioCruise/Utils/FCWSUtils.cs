/*
 * Holds string constants for the web service: the error code that doRequest treats as an expired
 * session, and the method names sent with each request.
 */
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.Utils
{
    public class FCWSResponse
    {

        public const string SESSION_EXPIRED = "INVSES";

    }

    public class WebMethod
    {
        public const string LOGIN = "Login";
        public const string GUEST_SEARCH = "GuestSearch";
        public const string SEARCH_PASSENGER = "SearchPassenger";
        public const string SEARCH_BY_ID = "SearchPassengerByID";

        public const string FCUI_GUEST_INQUIRY = "FCUIGuestInquiry";
    }
}
