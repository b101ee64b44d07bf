/*
 * A compact summary made entirely of strings: a title, a main value, detail lines and last-updated
 * text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    [Serializable]
    [DataContract]
    public class Glance
    {
        [DataMember]
        public String MainTitle { get; set; }
        [DataMember]
        public String MainValue { get; set; }
        /// <summary>
        /// Not initialized, so null until assigned.
        /// </summary>
        [DataMember]
        public List<String> Details { get; set; }
        [DataMember]
        public String LastUpdated { get; set; }
    }
}
