// Stand-in for Audit.NET: the audit event, its environment, and the scope that saves it when disposed.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace Audit.Core
{
    public class AuditEventEnvironment
    {
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public string DomainName { get; set; }
        public string CallingMethodName { get; set; }
        public string AssemblyName { get; set; }
        public string Exception { get; set; }
        public string Culture { get; set; }
    }

    public class AuditEvent
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public AuditEventEnvironment Environment { get; set; }
        public string EventType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int Duration { get; set; }

        /// <summary>Written as members of the event itself, next to EventType.</summary>
        [JsonExtensionData]
        public IDictionary<string, object> CustomFields { get; set; } = new Dictionary<string, object>();

        public string ToJson() => JsonConvert.SerializeObject(this, JsonSettings);
    }

    public class AuditScope : IDisposable
    {
        private bool _saved;

        private AuditScope(AuditEvent auditEvent)
        {
            Event = auditEvent;
        }

        public AuditEvent Event { get; }

        /// <summary>
        /// Starts the event (environment and start date) and runs the OnScopeCreated custom actions,
        /// on the caller's thread.
        /// </summary>
        public static AuditScope Create(string eventType, AuditEvent auditEvent, string callingMethodName)
        {
            auditEvent.EventType = eventType;
            auditEvent.StartDate = DateTime.Now;
            auditEvent.Environment = new AuditEventEnvironment
            {
                UserName = System.Environment.UserName,
                MachineName = System.Environment.MachineName,
                DomainName = System.Environment.UserDomainName,
                CallingMethodName = callingMethodName,
                AssemblyName = System.Reflection.Assembly.GetEntryAssembly()?.FullName,
                Culture = CultureInfo.CurrentCulture.ToString()
            };
            var scope = new AuditScope(auditEvent);
            Configuration.InvokeCustomActions(ActionType.OnScopeCreated, scope);
            return scope;
        }

        public void SetCustomField<TC>(string fieldName, TC value)
        {
            Event.CustomFields[fieldName] = value;
        }

        /// <summary>Records the exception of a failed call on the event.</summary>
        public void SetException(Exception exception)
        {
            Event.Environment.Exception = $"{exception.GetType().Name}: {exception.Message}";
        }

        /// <summary>Ends the event and hands it to the configured data provider, once.</summary>
        public void Dispose()
        {
            if (_saved) return;
            _saved = true;
            Event.EndDate = DateTime.Now;
            Event.Duration = (int)(Event.EndDate.Value - Event.StartDate).TotalMilliseconds;
            Configuration.DataProvider?.InsertEvent(Event);
        }
    }
}
