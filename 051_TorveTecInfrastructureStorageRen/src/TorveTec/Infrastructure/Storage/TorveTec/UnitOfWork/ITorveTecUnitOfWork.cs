/*
 * Unit of work exposing Notification and NotificationPayload sets on top of the generic queryable
 * unit-of-work operations.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork
{
    #region using

    using System.Data.Entity;
    using Entities;

    #endregion

    public interface ITorveTecUnitOfWork: IQueryableUnitOfWork
    {
        IDbSet<Notification> Notifications { get; }

        IDbSet<NotificationPayload> NotificationPayloads { get; }
    }
}
