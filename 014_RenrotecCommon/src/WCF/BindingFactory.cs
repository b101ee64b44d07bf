/*
 * Builds preconfigured WCF bindings for WS-HTTP, basic HTTP and HTTPS, web HTTP and HTTPS, named
 * pipes and MSMQ. Every binding shares one size limit, used for message size, buffer pool and all
 * reader quotas, and the HTTP-family bindings share four timeouts. These values come from the WCF
 * section of SystemSettings through lazily cached properties, each read and logged on first use
 * and then kept in a static field for the life of the process. Named-pipe and MSMQ timeouts are
 * fixed in code.
 */
namespace Renrotec.Common.WCF
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using log4net;
    using Newtonsoft.Json;

    public static class BindingFactory
    {
        /// <summary>
        /// Each nullable field caches one setting; null means not yet read. The matching property
        /// below fills it without locking and nothing clears it, so a changed setting takes effect
        /// only in a new process.
        /// </summary>
        private static int? _maxBufferSize;
        private static int? _netNamedPipeBindingMaxConnections;
        private static int? _httpBindingSendTimeoutMinutes;
        private static int? _httpBindingReceiveTimeoutMinutes;
        private static int? _httpOpenTimeoutMinutes;
        private static int? _httpCloseTimeoutMinutes;

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The main Wsbinding to be used
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static WSHttpBinding CreateClientWsHttpBinding(SecurityMode mode)
        {
            // The mode passed in decides transport or message security, while neither level asks
            // the client for credentials. Settings match CreateWsHttpBinding; only the declared
            // return type differs, so callers can reach WSHttpBinding members without a cast.
            return new WSHttpBinding(mode)
            {
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
                ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
                SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
                CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                },
                Security =
                {
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.None
                    },
                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.None
                    }
                }
            };
        }

		/// <summary>
		/// Same configuration as CreateClientWsHttpBinding, returned as the base Binding type.
		/// </summary>
		public static Binding CreateWsHttpBinding(SecurityMode mode)
		{
			return new WSHttpBinding(mode)
			{
				MaxBufferPoolSize = MaxBufferSize,
				MaxReceivedMessageSize = MaxBufferSize,
				OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
				ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
				SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
				CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
				ReaderQuotas =
				{
					MaxArrayLength = MaxBufferSize,
					MaxBytesPerRead = MaxBufferSize,
					MaxDepth = MaxBufferSize,
					MaxStringContentLength = MaxBufferSize,
					MaxNameTableCharCount = MaxBufferSize
				},
				Security =
				{
					Transport =
					{
						ClientCredentialType = HttpClientCredentialType.None
					},
					Message =
					{
						ClientCredentialType = MessageCredentialType.None
					}
				}
			};
		}

		/// <summary>
		/// Create a basic http binding using None for security
		/// </summary>
		/// <returns></returns>
		public static Binding CreateBasicHttpBinding()
		{
			// Plain HTTP: no transport or message security.
			return CreateBasicHttpBinding(BasicHttpSecurityMode.None);
		}


        /// <summary>
        /// If this is to be used in WPF, be sure to call:
        /// System.Net.ServicePointManager.SecurityProtocol =  SecurityProtocolType.Tls12; 
        /// </summary>
		public static Binding CreateBasicHttpBinding(BasicHttpSecurityMode securityMode)
		{
			// Buffered transfer holds each whole message in memory, so the shared size limit
			// (int.MaxValue, about 2 GB, when unset) also bounds the memory for a single message.
			return new BasicHttpBinding(securityMode)
			{
				TransferMode = TransferMode.Buffered,
				MaxBufferPoolSize = MaxBufferSize,
				MaxReceivedMessageSize = MaxBufferSize,
				OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
				ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
				SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
				CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
				ReaderQuotas =
				{
					MaxArrayLength = MaxBufferSize,
					MaxBytesPerRead = MaxBufferSize,
					MaxDepth = MaxBufferSize,
					MaxStringContentLength = MaxBufferSize,
					MaxNameTableCharCount = MaxBufferSize
				}
			};
		}

        /// <summary>
        /// HTTPS with transport security; every value except the send timeout comes from the shared
        /// settings.
        /// </summary>
        public static BasicHttpsBinding CreateBasicHttpsBinding(TimeSpan? sendTimeout = null)
        {
            var httpBinding =  new BasicHttpsBinding(BasicHttpsSecurityMode.Transport)
            {
                TransferMode = TransferMode.Buffered,
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
                ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
                SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
                CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                }
            };

            // A given sendTimeout replaces only the configured send timeout after the initializer
            // has run, and null keeps the setting. Example: TimeSpan.FromSeconds(30) gives a
            // 30-second send timeout while open, receive and close stay as configured.
            if(sendTimeout != null)
            {
                httpBinding.SendTimeout = sendTimeout.Value;
            }

            return httpBinding;
        }

		public static Binding CreateWebHttpBinding()
		{
			// The content mapper below reports Raw for every content type, so WCF passes each
			// request body to the operation as raw bytes instead of reading it as XML or JSON, and
			// the contract code must deserialize it itself.
			return new WebHttpBinding(WebHttpSecurityMode.None)
			{
				TransferMode = TransferMode.Buffered,
				MaxBufferPoolSize = MaxBufferSize,
				MaxReceivedMessageSize = MaxBufferSize,
				OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
				ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
				SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
				CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
				ReaderQuotas =
				{
					MaxArrayLength = MaxBufferSize,
					MaxBytesPerRead = MaxBufferSize,
					MaxDepth = MaxBufferSize,
					MaxStringContentLength = MaxBufferSize,
					MaxNameTableCharCount = MaxBufferSize
				},
                ContentTypeMapper = new NewtonsoftJsonContentMapper()
			};
		}

        /// <summary>
        /// HTTPS counterpart of CreateWebHttpBinding but without the Raw content mapper, so WCF's
        /// default mapping of XML and JSON content types applies.
        /// </summary>
        public static Binding CreateWebHttpsBinding()
        {
            return new WebHttpBinding(WebHttpSecurityMode.Transport)
            {
                TransferMode = TransferMode.Buffered,
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                OpenTimeout = TimeSpan.FromMinutes(HttpOpenTimeoutMinutes),
                ReceiveTimeout = TimeSpan.FromMinutes(HttpBindingReceiveTimeoutMinutes),
                SendTimeout = TimeSpan.FromMinutes(HttpBindingSendTimeoutMinutes),
                CloseTimeout = TimeSpan.FromMinutes(HttpCloseTimeoutMinutes),
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                }
            };
        }

        public static Binding CreateNamedPipeBinding()
        {
            // Open, close and send timeouts are a fixed one minute, and ReceiveTimeout is
            // TimeSpan.MaxValue, so an idle channel is not closed for inactivity. Only the
            // connection limit and the size quotas come from settings.
            return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
            {
                MaxConnections = NetNamedPipeBindingMaxConnections,
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                OpenTimeout = TimeSpan.FromMinutes(1),
                CloseTimeout = TimeSpan.FromMinutes(1),
                ReceiveTimeout = TimeSpan.MaxValue,
                SendTimeout = TimeSpan.FromMinutes(1),
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                }
            };
        }

        public static Binding CreateNetMsmqBinding()
        {
            // Durable, exactly-once delivery over native MSMQ; ExactlyOnce requires the queue to
            // be transactional. Undelivered messages expire after eight days. A message that keeps
            // failing gets (3 + 1) attempts per cycle over (24 + 1) cycles, 100 attempts in all,
            // with 24 waits of 15 minutes, about six hours, between cycles;
            // ReceiveErrorHandling.Move then moves it to the poison subqueue.
            return new NetMsmqBinding(NetMsmqSecurityMode.None)
            {
                Durable = true,
                ExactlyOnce = true,
                QueueTransferProtocol = QueueTransferProtocol.Native,
                TimeToLive = TimeSpan.FromDays(8),
                SendTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(15),
                OpenTimeout = TimeSpan.FromMinutes(2),
                CloseTimeout = TimeSpan.FromMinutes(5),
                ReceiveRetryCount = 3,
                RetryCycleDelay = TimeSpan.FromMinutes(15),
                MaxRetryCycles = 24,
                ReceiveErrorHandling = ReceiveErrorHandling.Move,
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                }
            };
        }

        public static Binding CreateNetMsmqBinding(Uri dlq)
        {
            // Sends dead letters to the queue at dlq instead of the system dead-letter queue and
            // lets undelivered messages expire after three days instead of eight; delivery
            // guarantees, retries and poison handling match the overload above.
            return new NetMsmqBinding(NetMsmqSecurityMode.None)
            {
                DeadLetterQueue = DeadLetterQueue.Custom,
                CustomDeadLetterQueue = dlq,
                TimeToLive = TimeSpan.FromDays(3),
                SendTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(15),
                OpenTimeout = TimeSpan.FromMinutes(2),
                CloseTimeout = TimeSpan.FromMinutes(5),
                Durable = true,
                ExactlyOnce = true,
                QueueTransferProtocol = QueueTransferProtocol.Native,
                ReceiveRetryCount = 3,
                RetryCycleDelay = TimeSpan.FromMinutes(15),
                MaxRetryCycles = 24,
                ReceiveErrorHandling = ReceiveErrorHandling.Move,
                MaxBufferPoolSize = MaxBufferSize,
                MaxReceivedMessageSize = MaxBufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxDepth = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxNameTableCharCount = MaxBufferSize
                }
            };
        }

        /// <summary>
        /// Shared limit for message size, buffer pool and every reader quota, including MaxDepth. A
        /// missing or empty WCF/MaxBufferSize setting gives int.MaxValue, which in effect lifts all
        /// of these limits.
        /// </summary>
        private static int MaxBufferSize
        {
            get
            {
                if (!_maxBufferSize.HasValue)
                {
                    var maxBufferSize = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "MaxBufferSize");

                    // A non-empty setting is parsed into maxBufferSize; an empty one takes the
                    // else branch.
                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out maxBufferSize);
                    }
                    else
                    {
                        maxBufferSize = int.MaxValue;
                    }

                    // The effective value is logged once per process, on first use, so it can be
                    // checked in the log.
                    Log.InfoFormat("MaxBufferSize: {0}", maxBufferSize);
                    _maxBufferSize = maxBufferSize;
                }

                return _maxBufferSize.Value;
            }
        }

        /// <summary>
        /// Connection limit for the named-pipe binding; 255 when
        /// WCF/NetNamedPipeBindingMaxConnections is missing or empty.
        /// </summary>
        private static int NetNamedPipeBindingMaxConnections
        {
            get
            {
                if (!_netNamedPipeBindingMaxConnections.HasValue)
                {
                    var maxConnections = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "NetNamedPipeBindingMaxConnections");

                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out maxConnections);
                    }
                    else
                    {
                        maxConnections = 255;
                    }

                    Log.InfoFormat("NetNamedPipeBindingMaxConnections: {0}", maxConnections);
                    _netNamedPipeBindingMaxConnections = maxConnections;
                }

                return _netNamedPipeBindingMaxConnections.Value;
            }
        }

        /// <summary>
        /// Send timeout in minutes for the HTTP-family bindings; 15 when unset, and
        /// CreateBasicHttpsBinding can override it for a single binding.
        /// </summary>
        private static int HttpBindingSendTimeoutMinutes
        {
            get
            {
                if (!_httpBindingSendTimeoutMinutes.HasValue)
                {
                    var timeout = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "HttpBindingSendTimeoutMinutes");

                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out timeout);
                    }
                    else
                    {
                        timeout = 15;
                    }

                    Log.InfoFormat("HttpBindingSendTimeoutMinutes: {0}", timeout);
                    _httpBindingSendTimeoutMinutes = timeout;
                }

                return _httpBindingSendTimeoutMinutes.Value;
            }
        }

        /// <summary>
        /// Receive timeout in minutes for the HTTP-family bindings; 15 when
        /// WCF/HttpBindingReceiveTimeoutMinutes is missing or empty.
        /// </summary>
        private static int HttpBindingReceiveTimeoutMinutes
        {
            get
            {
                if (!_httpBindingReceiveTimeoutMinutes.HasValue)
                {
                    var timeout = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "HttpBindingReceiveTimeoutMinutes");

                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out timeout);
                    }
                    else
                    {
                        timeout = 15;
                    }

                    Log.InfoFormat("HttpBindingReceiveTimeoutMinutes: {0}", timeout);
                    _httpBindingReceiveTimeoutMinutes = timeout;
                }

                return _httpBindingReceiveTimeoutMinutes.Value;
            }
        }

        /// <summary>
        /// Open timeout in minutes for the HTTP-family bindings; 1 when WCF/HttpOpenTimeoutMinutes
        /// is missing or empty.
        /// </summary>
        private static int HttpOpenTimeoutMinutes
        {
            get
            {
                if (!_httpOpenTimeoutMinutes.HasValue)
                {
                    var timeout = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "HttpOpenTimeoutMinutes");

                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out timeout);
                    }
                    else
                    {
                        timeout = 1;
                    }

                    Log.InfoFormat("HttpOpenTimeoutMinutes: {0}", timeout);
                    _httpOpenTimeoutMinutes = timeout;
                }

                return _httpOpenTimeoutMinutes.Value;
            }
        }

        /// <summary>
        /// Close timeout in minutes for the HTTP-family bindings; 1 when
        /// WCF/HttpCloseTimeoutMinutes is missing or empty.
        /// </summary>
        private static int HttpCloseTimeoutMinutes
        {
            get
            {
                if (!_httpCloseTimeoutMinutes.HasValue)
                {
                    var timeout = 32767;
                    var configValue = Utils.SystemSettings.Instance.GetSettingValue("WCF", "HttpCloseTimeoutMinutes");

                    if (!string.IsNullOrEmpty(configValue))
                    {
                        int.TryParse(configValue, out timeout);
                    }
                    else
                    {
                        timeout = 1;
                    }

                    Log.InfoFormat("HttpCloseTimeoutMinutes: {0}", timeout);
                    _httpCloseTimeoutMinutes = timeout;
                }

                return _httpCloseTimeoutMinutes.Value;
            }
        }
        /// <summary>
        /// Used only by CreateWebHttpBinding.
        /// </summary>
        private class NewtonsoftJsonContentMapper : WebContentTypeMapper
        {
            public override WebContentFormat GetMessageFormatForContentType(string contentType)
            {
                // contentType is ignored, including null or empty values, and the answer is always
                // Raw.
                return WebContentFormat.Raw;
            }
        }
    }
}
