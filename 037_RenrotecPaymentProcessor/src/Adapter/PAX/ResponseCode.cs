/*
 * Gathers response code strings as const fields so other code can compare against them by name.
 * InitializeResponse uses OK in its PaxFieldCondition.
 */
namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    internal class ResponseCode
    {
        /// <summary>
        /// OK and DECLINED are the only codes here that start with 0; every other code starts with
        /// 1.
        /// </summary>
        public const string OK = "000000";
        public const string DECLINED = "000100";
        public const string TIMEOUT = "100001";
        public const string ABORTED = "100002";
        public const string UNSUPPORTED_TRANS = "100004";
        public const string UNSPOORTED_EDC = "100005";
        public const string BATCH_FAILED = "100006";
        public const string CONNECT_ERROR = "100007";
        public const string SEND_ERROR = "100008";
        public const string RECEIVE_ERROR = "100009";
        public const string COMM_ERROR = "100010";
        public const string DUPE_TRANSACTION = "100011";
        public const string CVV_ERROR = "100015";
        public const string AVS_ERROR = "100017";
        public const string INVALID_TRACK_SWIPE = "1000019";
        public const string CANNOT_ADJUST_TIP = "1000020";
    }
}
