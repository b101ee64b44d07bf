/*
 * Session store and search window kinds; UserSession, Completed and ParkedSession alias Active,
 * Closed and Parked, and PmsSession is 5, one past PreOrder's 4.
 */
namespace Renrotec.OrderManagement.Data {
    public enum SessionStore {
        Unknown = 0,
        Active,
        Closed,
        Parked,
        PreOrder,
        UserSession = Active,
        Completed = Closed,
        ParkedSession = Parked,
        PmsSession = 5
    }
    public enum SearchWindowType {
        TimeInclusive,
        BusinessDateInclusive
    }
}
