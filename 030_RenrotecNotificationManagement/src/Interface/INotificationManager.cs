/*
 * Declares the contract for pushing a notification and returning a string result asynchronously.
 */
using Renrotec.NotificationManagement.Models;
using System.Threading.Tasks;

namespace Renrotec.NotificationManagement.Interface
{
    public interface INotificationManager
    {
        Task<string> PushNotificationsWithCheck(Notification notifications);
    }
}
