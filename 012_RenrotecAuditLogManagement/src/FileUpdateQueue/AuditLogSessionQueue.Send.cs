/*
 * Posts a session on DataServiceBus as SessionChanged, and the bus's result sets sent for the
 * queue.
 */
using Renrotec.Common.Events;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DataService.Agent;

namespace Renrotec.FileUpdateQueue
{
	public partial class AuditLogSessionQueue
	{
		static partial void Send(AuditLogSession auditLogSession, ref bool sent)
		{
			sent = DataServiceBus.Send(RenrotecEvent.SessionChanged, auditLogSession);
		}
	}
}
