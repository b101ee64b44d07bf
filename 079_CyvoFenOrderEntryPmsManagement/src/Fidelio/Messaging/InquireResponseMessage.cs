/*
 * Holds the reply to an inquire. The deserializing constructor reads a flat list of entries, and
 * the first three characters of each name choose where its value goes. Names of this message's own
 * members set its properties directly. Names of PassengerAccount members fill an entry in
 * Accounts, chosen by an index read from the rest of the name. Accounts starts empty because the
 * deserializing constructor chains to the default one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract(Name = "InquireResponse")]
    public partial class InquireResponseMessage : ISerializable, IFidelioResponse
    {
        public InquireResponseMessage()
        {
            Accounts = new List<PassengerAccount>();
        }

        private InquireResponseMessage(SerializationInfo info, StreamingContext context) : this()
        {
            var properties = GetType().GetDataMembersDictionary();

            var collectionProperties = typeof(PassengerAccount).GetDataMembersDictionary();

            var dataMember = info.GetEnumerator();

            while (dataMember.MoveNext())
            {
                // Every entry name is treated as a three-character key plus, for account fields,
                // an index suffix, so names need at least three characters.
                var propertyKey = dataMember.Name.Substring(0, 3);

                // Top-level members are checked first, so a key shared with PassengerAccount
                // always sets this message rather than an account.
                if (properties.ContainsKey(propertyKey))
                {
                    var property = properties[propertyKey];
                    var data = property.ConvertValue(dataMember.Value);

                    // A null conversion result leaves the property at its current value instead of
                    // overwriting it.
                    if (data != null)
                    {
                        property.SetValue(this, data);
                    }
                }
                else if (collectionProperties.ContainsKey(propertyKey))
                {
                    var collectionIndex = dataMember.Name.GetZeroBasedIndexFromName();
                    var property = collectionProperties[propertyKey];

                    var data = property.ConvertValue(dataMember.Value);

                    // A new account is appended only when the index equals the current count.
                    // Indexes must therefore arrive in order with no gaps: indexes 0, 0, 1 build
                    // two accounts, but a first index of 1 makes the Accounts[1] lookup throw
                    // ArgumentOutOfRangeException.
                    if (collectionIndex == Accounts.Count)
                    {
                        Accounts.Add(new PassengerAccount());
                    }

                    var item = Accounts[collectionIndex];

                    if (data != null)
                    {
                        property.SetValue(item, data);
                    }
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
                CreatedDateTime = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [DataMember]
        public List<PassengerAccount> Accounts { get; set; }
    }
}
