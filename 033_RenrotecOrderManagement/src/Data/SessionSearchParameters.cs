namespace Renrotec.OrderManagement.Data {
    /// <summary>
    /// Unknown is 0, so an unset value never matches a real store.
    /// </summary>
    public enum SessionStore {
        Unknown = 0,
        Active,
        Closed,
        Parked,
        PreOrder
    }
    public enum SearchWindowType {
        TimeInclusive,
        BusinessDateInclusive
    }
}
