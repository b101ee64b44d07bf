using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Renrotec.DAL.DTO.Audit;
using log4net;

namespace Renrotec.FileUpdateQueue
{
	/// <summary>
	/// Audit-log sessions waiting for the data service. Each item is written to its own file before
	/// AddItem returns, so queued items survive a restart; a timer sends the files oldest first and
	/// deletes each one once it is sent.
	/// </summary>
	public partial class AuditLogSessionQueue
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly Lazy<AuditLogSessionQueue> SingletonLazy = new Lazy<AuditLogSessionQueue>(() => new AuditLogSessionQueue());
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AuditLogSession));

		private const string AuditLogFolder = "auditlog";
		private const string FileExtension = ".auditlog";
		private static readonly TimeSpan SendInterval = TimeSpan.FromSeconds(5);

		private readonly object _threadLock = new object();
		private readonly string _queueDirectory;
		private readonly Timer _sendTimer;

		public static AuditLogSessionQueue Instance => SingletonLazy.Value;

		////this is a singleton
		private AuditLogSessionQueue()
		{
			_queueDirectory = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), AuditLogFolder));
			Directory.CreateDirectory(_queueDirectory);
			_sendTimer = new Timer(state => SendQueuedItems(), null, SendInterval, SendInterval);
		}

		public int Count
		{
			get
			{
				lock (_threadLock)
				{
					return GetQueuedFiles().Count;
				}
			}
		}

		public void AddItem(Guid eventId, AuditLogSession auditLogSession)
		{
			lock (_threadLock)
			{
				// Ticks first, so the file names sort in the order the items were queued.
				var fileName = Path.Combine(_queueDirectory, $"{DateTime.UtcNow.Ticks:D19}_{eventId}{FileExtension}");
				var tempFileName = fileName + ".tmp";
				using (var fs = new FileStream(tempFileName, FileMode.Create, FileAccess.Write))
				{
					Serializer.Serialize(fs, auditLogSession);
					fs.Flush();
				}
				File.Move(tempFileName, fileName);
				Log.DebugFormat("Queued audit log session {0} to file {1}", eventId, fileName);
			}
		}

		/// <summary>
		/// The queued sessions, oldest first.
		/// </summary>
		public List<AuditLogSession> GetItems()
		{
			lock (_threadLock)
			{
				return GetQueuedFiles().Select(ReadItem).Where(item => item != null).ToList();
			}
		}

		private void SendQueuedItems()
		{
			lock (_threadLock)
			{
				foreach (var file in GetQueuedFiles())
				{
					var auditLogSession = ReadItem(file);
					if (auditLogSession == null)
					{
						continue;
					}

					bool sent = false;
					Send(auditLogSession, ref sent);
					if (!sent)
					{
						// Kept for the next round, with everything queued after it.
						return;
					}
					File.Delete(file);
					Log.DebugFormat("Sent audit log session {0}", auditLogSession.EventId);
				}
			}
		}

		/// <summary>
		/// Sends one session to the data service and sets sent when it was taken.
		/// </summary>
		static partial void Send(AuditLogSession auditLogSession, ref bool sent);

		private List<string> GetQueuedFiles()
		{
			return Directory.EnumerateFiles(_queueDirectory, "*" + FileExtension).OrderBy(f => f, StringComparer.Ordinal).ToList();
		}

		private static AuditLogSession ReadItem(string file)
		{
			try
			{
				using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
				{
					return (AuditLogSession)Serializer.Deserialize(fs);
				}
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Error {0} reading queued audit log file: {1}", ex.Message, file);
				return null;
			}
		}
	}
}
