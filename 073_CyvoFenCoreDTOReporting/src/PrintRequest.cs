/*
 * Describes a report to print: the report type, sort options, a search filter, include flags,
 * break and acknowledgment filters, team numbers, header and site text, the date range and the
 * report's data. Only members marked [DataMember] are written by DataContractSerializer; the rest
 * are set on the object after it arrives.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting
{
    [DataContract]
    public class PrintRequest
    {
        public PrintRequest()
        {
            SortOptions = new List<SortOption>();
            TeamNumbers = new List<int>();
        }

        [DataMember]
        public ReportType ReportType { get; set; }

        [DataMember]
        public List<SortOption> SortOptions { get; set; }

		[DataMember]
		public string SearchFilter { get; set; }

		[DataMember]
		public bool IncludeSummary { get; set; }

		[DataMember]
		public bool IncludeDetail { get; set; }

		[DataMember]
		public bool IncludeOnlyUsersClockedIn { get; set; }

		[DataMember]
		public bool IncludeBreakRecords { get; set; }

		[DataMember]
		public int BreakTypeFilter { get; set; }

		[DataMember]
		public int AcknowledgmentFilter { get; set; }

        [DataMember]
        public List<int> TeamNumbers { get; set; } 

        /// <summary>
        /// HeaderMessage, SiteName, ReportStartDate, ReportEndDate and Data lack [DataMember], so
        /// DataContractSerializer leaves them at their defaults.
        /// </summary>
        public string HeaderMessage { get; set; }
        public string SiteName { get; set; }
        public DateTime ReportStartDate { get; set; }
        public DateTime ReportEndDate { get; set; }
        /// <summary>
        /// Uses an as cast, so it returns null instead of throwing when Data is null or not exactly
        /// List&lt;T&gt;; List&lt;T&gt; is invariant, so with Data set to a
        /// List&lt;CardPayment&gt;, GetTypedData&lt;CardPayment&gt;() returns that list but
        /// GetTypedData&lt;Payment&gt;() returns null.
        /// </summary>
        public List<T> GetTypedData<T>() { 
            return Data as List<T>;
        }
        /// <summary>
        /// The getter is private, so callers can read the data only through GetTypedData.
        /// </summary>
        public Object Data { private get; set; } 
    }

    /// <summary>
    /// One sort key for a report: the container and property to sort by, the direction, and
    /// SortOrder to rank it among several keys.
    /// </summary>
    [DataContract]
    public class SortOption
    {
        [DataMember]
        public string ContainerName { get; set; }
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public SortDirection SortDirection { get; set; }
        [DataMember]
        public int SortOrder { get; set; }
    }
}
