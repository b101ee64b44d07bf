namespace Renrotec.Common
{
	/// <summary>
	/// Names shared by the parts that guard the time-card and payment folders.
	/// </summary>
	public static class Resource
	{
		public const string TimeCardsFolderMutexName = @"Global\RenrotecTimeCardsFolderMutex";
		public const string PaymentFolderMutexName = @"Global\RenrotecPaymentFolderMutex";
	}
}
