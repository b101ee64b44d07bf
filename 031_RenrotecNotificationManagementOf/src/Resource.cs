namespace Renrotec.NotificationManagement.OfflineQueue
{
	/// <summary>
	/// Names shared with the offline payment queue, which guards its folder with the same mutex.
	/// </summary>
	public static class Resource
	{
		public const string PaymentFolderMutexName = @"Global\RenrotecPaymentFolderMutex";
	}
}
