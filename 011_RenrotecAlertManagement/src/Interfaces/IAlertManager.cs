/*
 * Declares a single operation that requests an alert for a session on a given event type.
 */
using System;
using Renrotec.AlertManagement.Enums;

namespace Renrotec.AlertManagement.Interfaces
{
    public interface IAlertManager
    {
        void TryAlert(Guid sessionId, AlertEventType alertEventType);
    }
}
