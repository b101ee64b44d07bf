// Stand-in for Audit.WCF: the audit event of one WCF call, with its arguments and result.
using System.Collections.Generic;
using Audit.Core;

namespace Audit.WCF
{
    public class AuditEventWcfAction : AuditEvent
    {
        public AuditWcfEvent WcfEvent { get; set; }
    }

    public class AuditWcfEvent
    {
        public string ContractName { get; set; }
        public string OperationName { get; set; }
        public List<AuditWcfEventElement> InputParameters { get; set; }
        public AuditWcfEventElement Result { get; set; }
        public bool Fault { get; set; }
    }

    /// <summary>One argument or the return value: its type name and value.</summary>
    public class AuditWcfEventElement
    {
        public AuditWcfEventElement(object value)
        {
            Type = value?.GetType().FullName;
            Value = value;
        }

        public string Type { get; set; }
        public object Value { get; set; }
    }
}
