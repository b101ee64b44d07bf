/*
 * Contract for turning an event's raw data string into an AuditLogSession.
 */
using System;
using Renrotec.DAL.DTO.Audit;

namespace Renrotec.AuditLogManagement
{
    public interface IAuditLogSessionInterpreter
    {
        AuditLogSession ParseData(Guid eventId, string data);
    }
}
