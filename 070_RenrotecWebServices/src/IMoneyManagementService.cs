/*
 * Declares a WCF contract for recording a paid out from a device at a location and for listing
 * paid outs by business date. Both are JSON POST operations whose wrapped bodies bind values by
 * parameter name.
 */
#region

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.DAL.DTO.Payments;

#endregion

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IMoneyManagementService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool CapturePaidOut(Guid deviceId, Guid locationId, PaidOut paidOut, Guid languageId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<PaidOut> GetPaidOutsForBusinessDate(DateTime businessDate);
    }
}
