namespace Renrotec.DailyManagement
{
	/// <summary>
	/// Names used by the daily jobs.
	/// </summary>
	public static class Resource
	{
		public const string SessionFolderMutexName = @"Global\RenrotecSessionFolderMutex";
	}
}
