using System;
using System.Xml.Serialization;

namespace Renrotec.SocketManagement.Schema
{
    /// <summary>
    /// The command envelope sent to a device: sender, receiver and the commands to run.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class RenrotecEvent
    {
        public RenrotecEventCommands Commands { get; set; }

        [XmlAttribute]
        public string Sender { get; set; }

        [XmlAttribute]
        public string Receiver { get; set; }

        [XmlAttribute]
        public string SessionId { get; set; }

        [XmlAttribute]
        public string FromLocationId { get; set; }

        [XmlAttribute]
        public string ToLocationId { get; set; }
    }

    [Serializable]
    public class RenrotecEventCommands
    {
        [XmlElement("Command")]
        public RenrotecEventCommandsCommand[] Command { get; set; }

        [XmlAttribute]
        public DateTime CreateTime { get; set; }

        [XmlAttribute]
        public PriorityType Priority { get; set; }
    }

    [Serializable]
    public class RenrotecEventCommandsCommand
    {
        public string TxtData { get; set; }

        [XmlElement(DataType = "base64Binary")]
        public byte[] BinData { get; set; }

        [XmlAttribute]
        public CommandType Type { get; set; }

        [XmlAttribute]
        public string Order { get; set; }
    }
}
