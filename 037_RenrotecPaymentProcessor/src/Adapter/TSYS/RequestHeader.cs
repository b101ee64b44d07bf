/*
 * Bundles the device ID, transaction key and developer ID passed to its constructor into one
 * object whose properties stay publicly settable.
 */
namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    public class RequestHeader
    {
        public string DevideId { get; set; }

        public string Transactionkey { get; set; }

        public string DeveloperId { get; set; }

        public RequestHeader(string deviceId, string transactionKey, string developerId)
        {
            this.DevideId = deviceId;
            this.Transactionkey = transactionKey;
            this.DeveloperId = developerId;
        }
    }
}
