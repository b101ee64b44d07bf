using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.Common.Messages
{
    [Serializable()]
    public struct MessageInfoAttrib
    {
     
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [Serializable()]
    public class MessageContainer
    {
        List<MessageInfo> _children;
       
        public string Name { get; set; }
        public List<MessageInfo> Children { get { return _children ?? (_children = new List<MessageInfo>()); } set { _children = value; } }

    }

    [Serializable()]
    public class MessageInfo
    {
        List<MessageInfoAttrib> _messageInfoAttrib;
        List<MessageContainer> _children;
      
        public string Name { get; set; }
        public string Value { get; set; }
        public List<MessageContainer> Containers { get { return _children ?? (_children = new List<MessageContainer>()); } set { _children = value; } }
        public List<MessageInfoAttrib> MessageAttrbutes { get { return _messageInfoAttrib ?? (_messageInfoAttrib = new List<MessageInfoAttrib>()); } set { _messageInfoAttrib = value; } }
    }


    [Serializable()]
    public struct MessageAdditionalData
    {
        [DataMember]
        public List<Guid> Data { get; set; }

        [DataMember]
        public List<Guid> AdditionalData { get; set; }

    }

}
