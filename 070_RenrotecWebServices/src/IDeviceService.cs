/*
 * Declares a WCF contract through which a device checks whether the service knows its id and sends
 * log lines. Both operations are JSON POST calls whose wrapped bodies bind values by parameter
 * name.
 */
#region

using System;
using System.ServiceModel;
using System.ServiceModel.Web;

#endregion

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IDeviceService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool IsKnownDevice(Guid deviceId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        void DeviceLogEntry(int logType,Guid deviceId, string logEntry);
    }
}
