namespace Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService {

    /// <summary>
    /// Client copy of the TorveTec data package contract (served by 047 DataPackageService).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DataPackage", Namespace="http://www.vendor.example/2011/12/TorveTec")]
    [System.SerializableAttribute()]
    public partial class DataPackage {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid PackageId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PublishType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Content { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comments { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dependants { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreateDate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> AppliedOn { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> CachedOn { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Status { get; set; }
    }
}
