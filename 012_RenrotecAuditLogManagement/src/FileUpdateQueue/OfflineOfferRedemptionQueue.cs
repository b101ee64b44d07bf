using System;
using System.IO;
using System.Reflection;
using log4net;

namespace Renrotec.FileUpdateQueue
{
	/// <summary>
	/// The folder of offer redemptions made while the offer provider was offline, kept beside the
	/// audit-log queue until they are reconciled with the provider; the server creates it at start.
	/// </summary>
	public class OfflineOfferRedemptionQueue
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly Lazy<OfflineOfferRedemptionQueue> SingletonLazy = new Lazy<OfflineOfferRedemptionQueue>(() => new OfflineOfferRedemptionQueue());

		private const string QueueFolder = "offlineofferredemption";

		public static OfflineOfferRedemptionQueue Instance => SingletonLazy.Value;

		private OfflineOfferRedemptionQueue()
		{
			var queueDirectory = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), QueueFolder));
			Directory.CreateDirectory(queueDirectory);
			Log.DebugFormat("Offline offer redemption queue at {0}", queueDirectory);
		}
	}
}
