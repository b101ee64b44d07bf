namespace Renrotec.Common.Infrastructure
{
    public enum LockOriginator
    {
        System,
        /// <summary>
        /// TimedLock lets a System lock request evict a lock held by NSPay.
        /// </summary>
        NSPay,
        AuthorizePayment,
        OrderEntry,
    }
}
