/*
 * Holds the Authorization and Content-Type header values for a notification request.
 */
namespace Renrotec.NotificationManagement.Models
{
    public class NotificationHeader
    {
        public string Authorization { get; set; }
        public string ContentType { get; set; }
    }
}
