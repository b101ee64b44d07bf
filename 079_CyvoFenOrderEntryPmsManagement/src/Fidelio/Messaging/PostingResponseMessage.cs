/*
 * Builds a posting response by hand through ISerializable. Its private constructor reads each
 * entry, uses the first three characters of the entry name to pick a property on the message or on
 * PostingPassengerAccount, and places account fields by an index taken from the name.
 * GetObjectData writes the object back through LoadObjectValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract(Name = "PostingResponse")]
    public class PostingResponseMessage : ISerializable, IFidelioResponse
    {
        public PostingResponseMessage()
        {
            this.AccountInfos = new List<PostingPassengerAccount>();
        }

        /// <summary>
        /// Called by the serialization infrastructure; chaining to this() makes sure AccountInfos
        /// exists before entries are added.
        /// </summary>
        private PostingResponseMessage(SerializationInfo info, StreamingContext context) : this()
        {
            Dictionary<string, PropertyInfo> dataMembers = Extensions.GetDataMembersDictionary(this.GetType());
            Dictionary<string, PropertyInfo> innerdataMembers = Extensions.GetDataMembersDictionary(typeof(PostingPassengerAccount));

            var en = info.GetEnumerator();
            while (en.MoveNext())
            {
                // Names shorter than three characters make Substring throw.
                var name = en.Name.Substring(0, 3);

                if (dataMembers.ContainsKey(name))
                {
                    PropertyInfo p = dataMembers[name];

                    var value = p.ConvertValue(en.Value);
                    if (value != null)
                    {
                        p.SetValue(this, value);
                    }
                }
                else if (innerdataMembers.ContainsKey(name))
                {

                    // Accounts are appended only when the index equals the current count, so
                    // entries must come in ascending order: indexes 0, 1 build two accounts, but
                    // an index of 2 while the count is 1 throws ArgumentOutOfRangeException.
                    var idx = en.Name.GetZeroBasedIndexFromName();
                    PropertyInfo p = innerdataMembers[name];

                    var value = p.ConvertValue(en.Value);
                    if (idx == this.AccountInfos.Count)
                    {
                        this.AccountInfos.Add(new PostingPassengerAccount());
                    }
                    var pob = this.AccountInfos[idx];
                    // A value that converts to null still creates its account but leaves that
                    // property at its default.
                    if (value != null)
                    {
                        p.SetValue(pob, value);
                    }
                }
            }
        }


        [DataMember(Name = "REF")]
        public string Reference { get; set; }

        [DataMember(Name = "RQN")]
        public string RequestNumber { get; set; }

        public DateTime CreatedDateTime { get; set; }
        /// <summary>
        /// CreatedDateTime goes over the wire only through this string, using
        /// Formats.DateTimeFormat.
        /// </summary>
        [DataMember(Name = "DTE")]
        public string CreatedDateTimeString { get { return this.CreatedDateTime.ToString(Formats.DateTimeFormat); } set { this.CreatedDateTime = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture); } }

        [DataMember]
        public List<PostingPassengerAccount> AccountInfos { get; set; }



        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.LoadObjectValues(this, "");
        }
    }
}
