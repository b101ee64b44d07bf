/*
 * Reads the kitchen adapter's connection settings: a queue name from the system settings store,
 * with a built-in default when the stored value is empty, and a host address and port from
 * ConnectSmartNetwork.xml in the executing assembly's directory. Each file reader loads the
 * document on its own and returns an empty string or 0 when the file or element is missing or the
 * XML is malformed.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using Renrotec.Common.Utils;
	using log4net;

	/// <summary>
	/// Figures out the configuration stuff needed
	/// </summary>
	public static class ConfigUtility
	{
		private static readonly ILog Log = LogManager.GetLogger("KitchenManager");

		public static string ReadQSRKitchenAdapterQueueName()
		{
			var setting = SystemSettings.Instance.GetSetting("Kitchen", "QSRKitchenAdapterQueue");

			// A missing setting row is an error, but a row that is present with an empty value
			// falls through to the default below.
			if (setting == null)
			    throw new NullReferenceException("System Setting is missing: QSRKitchenAdapterQueue");

			var qsrKitchenAdapterQueueName = setting.Value;

			//default value
			if (string.IsNullOrEmpty(qsrKitchenAdapterQueueName))
				qsrKitchenAdapterQueueName = @".\PRIVATE$\Renrotec.QSRKitchen";

			return qsrKitchenAdapterQueueName;
		}

		public static string ReadQsrHostAddress()
		{
			var addr = string.Empty;
			// CodeBase is a file URI, so stripping the file prefix from its directory leaves a
			// local path to probe for the XML file.
			var strFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace("file:\\", string.Empty), "ConnectSmartNetwork.xml");
			if (File.Exists(strFilePath))
			{
				XmlNodeList nodelist = null;
				var doc = new XmlDocument();
				doc.XmlResolver = null;

				try
				{
					doc.Load(strFilePath);
					nodelist = doc.GetElementsByTagName("IpAddress");
					if (nodelist != null && nodelist.Count > 0)
					{
						addr = nodelist[0].InnerText.Trim();
					}
				}
				catch (XmlException ex)
				{
					Log.Error(ex);
				}
				doc = null;
			}

			return addr;
		}

		public static ushort ReadQsrHostPort()
		{
			ushort port = 0;


			var strFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace("file:\\", string.Empty), "ConnectSmartNetwork.xml");
			if (File.Exists(strFilePath))
			{
				XmlNodeList nodelist = null;
				var doc = new XmlDocument();
				doc.XmlResolver = null;

				try
				{
					doc.Load(strFilePath);
					nodelist = doc.GetElementsByTagName("BasePort");
					if (nodelist != null && nodelist.Count > 0)
					{
						// Only XmlException is caught, so BasePort text that is not a number, or
						// is above 65535, makes ushort.Parse throw to the caller.
						port = ushort.Parse(nodelist[0].InnerText);
					}
				}
				catch (XmlException ex)
				{
					Log.Error(ex);
				}
				doc = null;
			}

			return port;
		}
	}
}
