using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated site name and address for one account language. All fields are free strings with
    /// no length or format checks here, so Zip and CountryCode are stored exactly as given. Each
    /// new field needs DataMember to take part in serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SiteLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public SiteLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid SiteLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     Name
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        ///     Address Line 1
        /// </summary>
        [DataMember]
        public String Address1 { get; set; }

        /// <summary>
        ///     Address Line 2
        /// </summary>
        [DataMember]
        public String Address2 { get; set; }

        /// <summary>
        ///     City
        /// </summary>
        [DataMember]
        public String City { get; set; }

        /// <summary>
        ///     State
        /// </summary>
        [DataMember]
        public String State { get; set; }

        /// <summary>
        ///     Zip
        /// </summary>
        [DataMember]
        public String Zip { get; set; }

        /// <summary>
        ///     Country Code
        /// </summary>
        [DataMember]
        public String CountryCode { get; set; }
    }
}
