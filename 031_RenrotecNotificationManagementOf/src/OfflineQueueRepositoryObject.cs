/*
 * Root object the repository serializes as XML; the constructor guarantees a non-null empty list
 * before any requests load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	[Serializable]
	public class OfflineQueueRepositoryObject
	{
		[DataMember]
		public List<QueuedNotificationRequest> QueuedRequests;

		public OfflineQueueRepositoryObject()
		{
			QueuedRequests = new List<QueuedNotificationRequest>();
		}
	}
}
