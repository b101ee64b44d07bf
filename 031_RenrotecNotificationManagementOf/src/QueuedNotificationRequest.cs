/*
 * Persisted record of one queued notification: the push payload plus the session, check and
 * adjustment ids used to stamp the alert id after delivery.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	[Serializable]
	public class QueuedNotificationRequest : IQueuedNotification
	{
		[DataMember]
		public Guid SessionId { get; set; }
		[DataMember]
		public Guid CheckId { get; set; }
		[DataMember]
		public  List<Guid> AdjustmentsId { get; set; }
		[DataMember]
		public int PositionInQueue { get; set; }
		[DataMember]
		public Models.Notification Notification { get; set; }
		[DataMember]
		public DateTime AddedToQueueTimestamp { get; set; }
		[DataMember]
		public int TryCount { get; set; }
	}
}
