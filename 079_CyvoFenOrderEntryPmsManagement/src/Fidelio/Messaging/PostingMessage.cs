/*
 * Turns a posting request into a flat set of fields named by short DataMember keys, and rebuilds
 * it from that set, using reflection over the DataMember names. GetObjectData writes the message's
 * own non-list members first. It then flattens each item of every list member into the same field
 * set, adding a 1-based index suffix only when the list holds more than one item. The private
 * deserialization constructor reverses this: it matches each entry by the first three characters
 * of its name and sets either a message property or a property of a CategorySales item chosen by
 * the index parsed from the name. The two factories build a normal, checked-in posting stamped
 * with local time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract(Name = "Posting")]
    public class PostingMessage : FidelioRequestBase<PostingResponseMessage>, ISerializable
    {
        public PostingMessage()
        {
            // Both collections start non-null so the deserialization constructor can add items and
            // set properties without null checks.
            Details = new PostingDetail();
            CategorySales = new List<CategorySale>();
        }

        public PostingMessage(string id) : this()
        {
            Id = id;
        }

        private PostingMessage(SerializationInfo info, StreamingContext context) : this()
        {
            var properties = Extensions.GetDataMembersDictionary(typeof(PostingMessage));
            var categorySaleProperties = Extensions.GetDataMembersDictionary(typeof(CategorySale));

            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Taking only three characters drops any index suffix, so a keyed name with a
                // trailing "2" matches the same property as the bare name; a name shorter than
                // three characters makes Substring throw.
                var name = enumerator.Name.Substring(0, 3);
                // Message members are checked before CategorySale members, so a key present in
                // both is always applied to the message.
                if (properties.ContainsKey(name))
                {
                    var property = properties[name];
                    var value = property.ConvertValue(enumerator.Value);
                    property.SetValue(this, value);
                }
                else if (categorySaleProperties.ContainsKey(name))
                {
                    var zeroBasedIndex = enumerator.Name.GetZeroBasedIndexFromName();
                    var property = categorySaleProperties[name];
                    var value = property.ConvertValue(enumerator.Value);

                    // An item is appended only when the parsed index is exactly the next free
                    // slot; if an index skips ahead, the indexer on the next line throws.
                    if (zeroBasedIndex == CategorySales.Count)
                    {
                        CategorySales.Add(new CategorySale());
                    }

                    var categorySale = CategorySales[zeroBasedIndex];
                    property.SetValue(categorySale, value);
                }
            }
        }

        [DataMember(Name = "REF")]
        public string Reference { get; set; }

        [DataMember(Name = "RQN")]
        public override string RequestNumber { get; set; }

        public DateTime CreatedDateTime { get; set; }
        [DataMember(Name = "DTE")]
        public string CreatedDateTimeString
        {
            get { return CreatedDateTime.ToString(Formats.DateTimeFormat); }
            // ParseExact throws FormatException when the incoming string does not match
            // Formats.DateTimeFormat exactly.
            set { CreatedDateTime = DateTime.ParseExact(value, Formats.DateTimeFormat, CultureInfo.InvariantCulture); }
        }

        [DataMember(Name = "ACI")]
        public string AccountId { get; set; }

        [DataMember(Name = "ACE")]
        public AccountEntryType AccountEntryType { get; set; }

        [DataMember(Name = "ACS")]
        public AccountStatus Status { get; set; }

        [DataMember(Name = "POI")]
        public string Id { get; set; }

        [DataMember(Name = "FLG")]
        public PostingFlag PostingFlag { get; set; }

        [DataMember(Name = "IMG")]
        public string ReceiptImage { get; set; }

        [DataMember(Name = "DTL")]
        public PostingDetail Details { get; set; }

        [DataMember(Name = "INF")]
        public string Notes { get; set; }

        /// <summary>
        /// This member has no explicit name; SerializeObject skips it as a list, and GetObjectData
        /// writes its items one by one instead.
        /// </summary>
        [DataMember]
        public List<CategorySale> CategorySales { get; set; }

        /// <summary>
        /// Identifies the account by card number; CreateHouseAccountPosting differs only in using
        /// the cabin-number entry type.
        /// </summary>
        public static PostingMessage Create(string requestNumber, string deviceName, string checkId,
            string cardNumber)
        {
            var message = new PostingMessage
            {
                RequestNumber = requestNumber,
                CreatedDateTime = DateTime.Now,
                Reference = deviceName,
                Id = checkId,
                AccountId = cardNumber,
                AccountEntryType = AccountEntryType.CardNumber,
                PostingFlag = PostingFlag.Normal,
                Status = AccountStatus.CheckedIn
            };
            return message;
        }

        public static PostingMessage CreateHouseAccountPosting(string requestNumber, string deviceName, string checkId,
            string cardNumber)
        {
            var message = new PostingMessage
            {
                RequestNumber = requestNumber,
                CreatedDateTime = DateTime.Now,
                Reference = deviceName,
                Id = checkId,
                AccountId = cardNumber,
                AccountEntryType =AccountEntryType.CabinNumber,
                PostingFlag = PostingFlag.Normal,
                Status = AccountStatus.CheckedIn
            };
            return message;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeObject(info, this);
            // List properties are taken here; each item's fields are
            // flattened into the same field set as the message itself rather than nested.
            var listObjects = GetType().GetProperties()
                .Where(p => p.GetCustomAttribute<DataMemberAttribute>() != null && p.IsList())
                .ToList();

            foreach (var prop in listObjects)
            {
                var items = (IEnumerable) prop.GetValue(this);
                var index = 1;
                // The count is taken before writing so the suffix rule is known in advance: three
                // sales give suffixes 1, 2 and 3, while a single sale keeps the bare names.
                var count = items.Cast<object>().Count();
                foreach (var item in items)
                {
                    var nameSuffix = count > 1 ? index.ToString() : string.Empty;
                    SerializeObject(info, item, nameSuffix);
                    index++;
                }
            }
        }

        private void SerializeObject(SerializationInfo info, object obj, string nameSuffix = "")
        {
            var properties = obj.GetType().GetProperties();
            foreach (var property in properties)
            {
                var dataMemberAttribute = property.GetCustomAttribute<DataMemberAttribute>();
                if (dataMemberAttribute == null || property.IsList())
                    continue;

                var propertyName = dataMemberAttribute.Name + nameSuffix;
                var propertyValue = property.GetValue(obj);
                // Enums go through GetEnumValue and PostingDetail through ToString; all other
                // values are stored as they are.
                if (property.PropertyType.IsEnum)
                {
                    propertyValue = property.GetEnumValue(propertyValue);
                }
                else if (property.PropertyType == typeof (PostingDetail))
                {
                    // Details is non-null after construction, but if it is later set to null, this
                    // ToString call throws.
                    propertyValue = propertyValue.ToString();
                }
                // AddValue rejects a duplicate name, so two fields ending up with the same key
                // make serialization fail.
                info.AddValue(propertyName, propertyValue);
            }
        }

    }
}
