/*
 * Outcome codes returned by the online order submit and receive calls.
 */
namespace Renrotec.OnlineOrderManagement
{
    using System.Xml.Serialization;

    public enum StatusTypes
    {
        Successful = 0,
        /// <summary>
        /// Later members count up from 1 here, so inserting or reordering members shifts their
        /// numbers.
        /// </summary>
        Failed,
        Timeout,
        MaximumOnlineOrdersExceeded,
        KitchenClosed,
        DuplicateSession,
        Unknown,
        WebSessionCountLimitReached,
        SubmitSuccess,
        InvalidSubmit,
        Error,
        ManagerException
    }
}
