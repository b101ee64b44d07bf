/*
 * Declares the contract for listing notifications and saving a single notification.
 */
using System.Collections.Generic;
using TorveTec.Application.ConfigurationChangeManager.Data;

namespace TorveTec.Application.ConfigurationChangeManager
{
    public interface INotificationProcessor
    {
        List<Notification> GetList();
        void Save(Notification notification);
    }
}
