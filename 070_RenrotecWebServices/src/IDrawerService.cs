/*
 * Declares the WCF contract for cash-drawer assignment and status, exposed as JSON POST operations
 * whose wrapped bodies use parameter names as keys. Every operation takes the calling device's id.
 * All but GetCashDrawerStatus return the shared DrawerAssignmentResponse, so clients read one
 * result shape for lookups, publishing, timestamps and cash limits.
 */
#region

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Drawer;
using Renrotec.PrintEngine.PrintManagement.PrinterAPIs;

#endregion

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IDrawerService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse GetUsersForDrawerAssignment(Guid deviceId);
       
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse GetDevicesWithDrawer(Guid deviceId);
        
        /// <summary>
        /// The whole list of drawer assignments travels in one request body, under the key
        /// deviceDrawers.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse PublishDrawerAssignments(Guid deviceId,   List<DeviceDrawer> deviceDrawers);
        
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse  GetDrawerAssignmentsTimestamp(Guid deviceId);

        /// <summary>
        /// This is the only operation here that returns CashDrawerStatus, a type from the print
        /// engine's printer API namespace rather than the drawer DTOs. forcePoll is passed to the
        /// implementation as a plain flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CashDrawerStatus GetCashDrawerStatus(Guid sessionId, Guid deviceId,Guid locationId, bool forcePoll);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse GetCashDrawerCashLimitStatus(Guid deviceId,Guid userId, Guid sessionId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, 
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        DrawerAssignmentResponse GetDrawerWithCashoutInfo(Guid deviceId,Guid drawerId);
    }

}
