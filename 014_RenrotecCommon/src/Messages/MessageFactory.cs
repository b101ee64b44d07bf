/*
 * Declares an empty message factory class whose only member is a parameterless constructor.
 */
using System.Data.Entity.Core.Metadata.Edm;
using log4net;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Events;
using Renrotec.Common.Topic;

namespace Renrotec.Common.Messages
{
    public class MessageFactory
    {
        public MessageFactory() { }
    }
}
