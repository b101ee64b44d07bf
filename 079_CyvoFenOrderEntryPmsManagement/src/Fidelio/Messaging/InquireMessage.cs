/*
 * An account-lookup request sent to Fidelio. The three factory methods fill the same fields and
 * differ only in what AccountId holds (card number, cabin number or guest name) and the matching
 * AccountEntryType. They stamp the local time and use the device name as Reference. GetObjectData
 * writes each [DataMember] property under its contract name and swaps enum values for their
 * EnumMember text. The reply is awaited through the inherited TaskCompletionSource and is expected
 * to be an InquireResponseMessage.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract(Name = "Inquire")]
    public class InquireMessage : FidelioRequestBase<InquireResponseMessage>, ISerializable
    {
        public InquireMessage()
        {
        }

        [DataMember(Name = "REF")]
        public string Reference { get; set; }

        [DataMember(Name = "RQN")]
        public override string RequestNumber { get; set; }

        /// <summary>
        /// This property has no DataMember, so GetObjectData skips it. It reaches the wire only as
        /// text through CreatedDateTimeString.
        /// </summary>
        public DateTime CreatedDateTime { get; set; }

        [DataMember(Name = "DTE")]
        public string CreatedDateTimeString
        {
            get
            {
                return this.CreatedDateTime.ToString(Formats.DateTimeFormat);
            }
            set
            {
                this.CreatedDateTime = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [DataMember(Name = "ACI")]
        public string AccountId { get; set; }

        [DataMember(Name = "ACE")]
        public AccountEntryType AccountEntryType { get; set; }

        [DataMember(Name = "ACS")]
        public AccountStatus Status { get; set; }

        /// <summary>
        /// DateTime.Now is local time, and the DTE format carries no offset, so the receiver sees
        /// the sender's wall-clock time.
        /// </summary>
        public static InquireMessage CreateCardInquire(string requestNumber, string deviceName, string cardNumber, AccountStatus status)
        {
            var message = new InquireMessage
            {
                CreatedDateTime = DateTime.Now,
                Reference = deviceName,
                RequestNumber = requestNumber,
                AccountId = cardNumber,
                AccountEntryType = AccountEntryType.CardNumber,
                Status = status
            };

            return message;
        }

        public static InquireMessage CreateCabinInquire(string requestNumber, string deviceName, string cabinNumber, AccountStatus status)
        {
            var message = new InquireMessage
            {
                CreatedDateTime = DateTime.Now,
                Reference = deviceName,
                RequestNumber = requestNumber,
                AccountId = cabinNumber,
                AccountEntryType = AccountEntryType.CabinNumber,
                Status = status
            };

            return message;
        }

        public static InquireMessage CreateGuestNameInquire(string requestNumber, string deviceName, string guestName, AccountStatus status)
        {
            var message = new InquireMessage
            {
                CreatedDateTime = DateTime.Now,
                Reference = deviceName,
                RequestNumber = requestNumber,
                AccountId = guestName,
                AccountEntryType = AccountEntryType.Name,
                Status = status
            };

            return message;
        }

        /// <summary>
        /// GetProperties also returns inherited public properties. Only those marked [DataMember]
        /// are written, so TaskCompletionSource stays off the wire while the overridden
        /// RequestNumber is sent as RQN. A DataMember with no Name falls back to the property name.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (var prop in this.GetType().GetProperties())
            {
                var attribute = prop.GetCustomAttribute<DataMemberAttribute>();
                if (attribute != null)
                {
                    var name = string.IsNullOrEmpty(attribute.Name) ? prop.Name : attribute.Name;
                    var value = prop.GetValue(this);
                    // An enum value whose member declares [EnumMember] is sent as that attribute's
                    // Value string. Otherwise the boxed enum value itself is added.
                    if (prop.PropertyType.IsEnum)
                    {
                        var enumName = Enum.GetName(prop.PropertyType, value);
                        var enumAttribute = prop.PropertyType.GetField(enumName)
                            .GetCustomAttribute<EnumMemberAttribute>();
                        if (enumAttribute != null)
                        {
                            value = enumAttribute.Value;
                        }
                    }

                    info.AddValue(name, value);
                }
            }

        }
    }
}
