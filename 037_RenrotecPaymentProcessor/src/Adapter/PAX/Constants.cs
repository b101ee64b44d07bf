namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Response codes the terminal workflows branch on.
    /// </summary>
    internal static class Constants
    {
        public const string RESPONSE_CODE_SUCCESS = ResponseCode.OK;
        public const string RESPONSE_CODE_TIMED_OUT = ResponseCode.TIMEOUT;
        public const string RESPONSE_CODE_CANCELLED_BY_USER = ResponseCode.ABORTED;
    }
}
