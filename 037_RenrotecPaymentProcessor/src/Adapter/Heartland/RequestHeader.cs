/*
 * Holds the seven gateway credential and identity values that HeartlandProcessor copies into each
 * request envelope.
 */
namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    public class RequestHeader
    {
        public int LicenseId { get; set; }
        public int SiteId { get; set; }
        public int DeviceId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DeveloperId { get; set; }
        public string VersionNbr { get; set; }

        /// <summary>
        /// Values are stored as given, without validation, and the setters stay public, so a caller
        /// can change credentials after construction.
        /// </summary>
        public RequestHeader(
            int licenseId,
            int siteId,
            int deviceId,
            string userName,
            string password,
            string developerId,
            string versionNbr
            )
        {
            LicenseId = licenseId;
            SiteId = siteId;
            DeviceId = deviceId;
            UserName = userName;
            Password = password;
            DeveloperId = developerId;
            VersionNbr = versionNbr;
        }
    }
}
