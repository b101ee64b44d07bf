/*
 * Lists the notification kinds; AdjustmentNotification is the only one.
 */
using System;

namespace Renrotec.NotificationManagement.Models
{
    public enum Type
    {
        AdjustmentNotification = 0
    }
}
