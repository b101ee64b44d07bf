/*
 * Contract for one queued notification: its payload, related session, check and adjustment ids,
 * queue position and retry count.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	public interface IQueuedNotification
	{
		Guid SessionId { get; set; }
		Guid CheckId { get; set; }
		List<Guid> AdjustmentsId { get; set; }
		int PositionInQueue { get; set; }
		Models.Notification Notification { get; set; }
		DateTime AddedToQueueTimestamp { get; set; }
		int TryCount { get; set; }
	}
}
