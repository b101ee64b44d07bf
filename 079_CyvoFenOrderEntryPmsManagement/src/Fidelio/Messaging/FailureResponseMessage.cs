/*
 * Holds a Fidelio failure reply and turns it into an exception. The deserializing constructor
 * copies each serialized entry onto the data-member property registered under the same name, and
 * skips names it does not know. CreateException builds the exception that
 * FidelioRequestBase.Handle uses to fault a pending request's task.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract(Name = "Failure")]
    public partial class FailureResponseMessage : ISerializable, IFidelioResponse
    {
        public FailureResponseMessage()
        {
        }

        /// <summary>
        /// The serializer runs this because the class implements ISerializable. Values pass through
        /// ConvertValue before being set, so the wire text is adapted to each property's type.
        /// </summary>
        private FailureResponseMessage(SerializationInfo info, StreamingContext context)
        {
            var properties = GetType().GetDataMembersDictionary();

            var dataMember = info.GetEnumerator();

            while (dataMember.MoveNext())
            {
                if (properties.ContainsKey(dataMember.Name))
                {
                    var property = properties[dataMember.Name];
                    var data = property.ConvertValue(dataMember.Value);
                    property.SetValue(this, data);
                }
            }
        }

        [DataMember(Name = "REF")]
        public string Reference { get; set; }

        [DataMember(Name = "RQN")]
        public string RequestNumber { get; set; }

        public DateTime CreatedDateTime { get; set; }

        [DataMember(Name = "DTE")]
        public string CreatedDateTimeString
        {
            get
            {
                return CreatedDateTime.ToString(Formats.DateTimeFormat);
            }
            set
            {
                // The DTE text must match Formats.DateTimeFormat exactly, or ParseExact throws
                // FormatException.
                CreatedDateTime = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [DataMember(Name = "FID")]
        public int FailureId { get; set; }

        [DataMember(Name = "INF")]
        public string Description { get; set; }

        /// <summary>
        /// The message text is "FailureId - Description", so code 105 with text X gives "105 - X"
        /// inside a PmsDuplicatePostingException. Code 101 gives PmsAccountNotFoundException, and
        /// every other code gives a plain PmsException.
        /// </summary>
        public PmsException CreateException()
        {
            var message = string.Format("{0} - {1}", FailureId, Description);

            switch (FailureId)
            {
                case 101:
                    return new PmsAccountNotFoundException(message);
                case 105:
                    return new PmsDuplicatePostingException(message);
                default:
                    return new PmsException(message);
            }
        }
    }
}
