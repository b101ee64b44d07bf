// Stand-in for Audit.NET: the global configuration (custom actions on scope events and the data provider).
using System;
using System.Collections.Generic;

namespace Audit.Core
{
    /// <summary>
    /// Audit.NET also has OnEventSaving and OnEventSaved actions, which this stub lacks.
    /// </summary>
    public enum ActionType
    {
        OnScopeCreated
    }

    public static class Configuration
    {
        private static readonly List<KeyValuePair<ActionType, Action<AuditScope>>> CustomActions = new List<KeyValuePair<ActionType, Action<AuditScope>>>();

        /// <summary>Where every saved audit event goes; null stores nothing.</summary>
        public static AuditDataProvider DataProvider { get; set; }

        public static void AddCustomAction(ActionType when, Action<AuditScope> action)
        {
            lock (CustomActions) CustomActions.Add(new KeyValuePair<ActionType, Action<AuditScope>>(when, action));
        }

        public static IConfigurator Setup() => new Configurator();

        internal static void InvokeCustomActions(ActionType when, AuditScope scope)
        {
            KeyValuePair<ActionType, Action<AuditScope>>[] actions;
            lock (CustomActions) actions = CustomActions.ToArray();
            foreach (var action in actions)
                if (action.Key == when) action.Value(scope);
        }
    }

    public interface IConfigurator
    {
        void UseDynamicProvider(Action<IDynamicDataProviderConfigurator> config);
    }

    public interface IDynamicDataProviderConfigurator
    {
        IDynamicDataProviderConfigurator OnInsert(Action<AuditEvent> insertAction);
    }

    internal class Configurator : IConfigurator
    {
        public void UseDynamicProvider(Action<IDynamicDataProviderConfigurator> config)
        {
            var provider = new DynamicDataProvider();
            config(provider);
            Configuration.DataProvider = provider;
        }
    }

    public abstract class AuditDataProvider
    {
        /// <summary>
        /// Audit.NET's InsertEvent returns the stored event's id as an object, but this stub
        /// returns nothing.
        /// </summary>
        public abstract void InsertEvent(AuditEvent auditEvent);
    }

    /// <summary>Hands each inserted event to the actions given by OnInsert.</summary>
    public class DynamicDataProvider : AuditDataProvider, IDynamicDataProviderConfigurator
    {
        private Action<AuditEvent> _onInsert;

        public IDynamicDataProviderConfigurator OnInsert(Action<AuditEvent> insertAction)
        {
            _onInsert += insertAction;
            return this;
        }

        public override void InsertEvent(AuditEvent auditEvent) => _onInsert?.Invoke(auditEvent);
    }
}
