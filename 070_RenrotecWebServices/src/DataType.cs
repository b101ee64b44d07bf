using System.Runtime.Serialization;
using log4net;
using Renrotec.SessionManagement;
using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.WebServices
{
    //NOTE: nested enums are causing serialization errors
    [DataContract(Namespace = "http://www.sellevia.com/2012/September/Renrotec.WebServices/DataTransfer")]
    public enum DataType
    {
        /// <summary>
        /// Serialized by member name through the data contract; renaming a member breaks existing
        /// clients.
        /// </summary>
        [EnumMember]
        Unknown,
        [EnumMember]
        ConfigDatabase
    }
}
