/*
 * A data-contract record, serialized by WCF, that describes a transferred item through three
 * public fields: its name, its length and its DataType.
 */
namespace Renrotec.WebServices
{
    [System.Runtime.Serialization.DataContract(Namespace="http://www.sellevia.com/2012/September/Renrotec.WebServices/DataTransfer")]
    public class DataDescriptor
    {
        [System.Runtime.Serialization.DataMember]
        public string Name;
      
        [System.Runtime.Serialization.DataMember]
        public long Length;
      
        [System.Runtime.Serialization.DataMember]
        public DataType Type;
    }
}
