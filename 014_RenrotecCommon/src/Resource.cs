namespace Renrotec.Common
{
	/// <summary>
	/// Names shared by the parts that guard the time-card folder.
	/// </summary>
	public static class Resource
	{
		public const string TimeCardsFolderMutexName = @"Global\RenrotecTimeCardsFolderMutex";
	}
}
