using System.Xml.Serialization;
using System;

namespace Renrotec.SocketManagement.Schema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum PriorityType {
    
        High,
    
        Low,
    }
}
