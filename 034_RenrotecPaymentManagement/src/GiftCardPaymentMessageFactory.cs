using System.Collections.Generic;
using System.Reflection;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Session;
using Renrotec.PaymentProcessor;

namespace Renrotec.PaymentManagement
{
    static class GiftCardPaymentMessageFactory
    {
        private static string PrepareMessagePayload(GiftCardResponse ar, RenrotecEvent evt)
        {
            IList<MessageInfo> messageInfoList = new List<MessageInfo>();

            MessageInfo info = new MessageInfo()
            {
                Name = evt.ToString(),
                Value = ar.PaymentInfo.PaymentStatus.ToString()
            };
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentId", Value = ar.PaymentInfo.PaymentId.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = ar.PaymentInfo.DeviceId.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ParentPaymentId", Value = ar.PaymentInfo.ParentPaymentId.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentNumber", Value = ar.PaymentInfo.PaymentNumber.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentStatus", Value = ar.PaymentInfo.PaymentStatus.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "TransactionStatus", Value = ar.PaymentInfo.TransactionStatus.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Message", Value = ar.Message });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ReferenceCode", Value = ar.ReferenceCode });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ApprovalCode", Value = ar.ApprovalCode });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Amount", Value = ar.Amount.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Balance", Value = ar.Balance.ToString() });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ErrorCode", Value = ar.StatusCode });
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ErrorText", Value = ar.StatusMsg });

            messageInfoList.Add(info);

            return RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.PaymentOut, evt, MessagePriorityType.Normal, messageInfoList);
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static RenrotecMessage CreatePaymentAuthorizationResponseMessage(GiftCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.GiftCardPaymentResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardAuthorizationResponse, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreatePaymentCaptureResponseMessage(GiftCardResponse ar)
        {
           string theMessage = PrepareMessagePayload(ar, RenrotecEvent.GiftCardPaymentResponse);
           RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardCaptureResponse, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreatePaymentSaleResponseMessage(GiftCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.GiftCardPaymentResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardSaleResponse, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreatePaymentRefundMessage(GiftCardResponse r)
        {
            string theMessage = PrepareMessagePayload(r, RenrotecEvent.GiftCardRefundResponce);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardRefundResponce, MessagePriorityType.Normal, r.PaymentInfo.DeviceId)
            {
                SessionId = r.PaymentInfo.SessionId,
                SourceId = r.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }
    }
}
