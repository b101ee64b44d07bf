using System.Globalization;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using log4net;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace Renrotec.PaymentManagement
{
    static class GiftCardTransactionMessageFactory
    {
        private static string PrepareMessagePayload(Guid sendingDeviceId, GiftCardTransactionResponse data, RenrotecEvent evt, Payment payment = null)
        {
            IList<MessageInfo> messageInfoList = new List<MessageInfo>();

            var messageInfo = new MessageInfo
            {
                Name = evt.ToString()
            };
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "TransactionId", Value = data.TransactionId.ToString() });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "TransactionNumber", Value = data.TransactionNumber.ToString(CultureInfo.InvariantCulture) });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "TransactionStatus", Value = data.TransactionStatus.ToString() });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "SessionId", Value = data.SessionId.ToString() });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = sendingDeviceId.ToString() });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "ApprovedAmount", Value = data.ApprovedAmount.ToString(CultureInfo.InvariantCulture) });
            if (payment != null)
                messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "PaymentId", Value = payment.PaymentId.ToString() });
            if (data.GiftCardInfo != null)
                messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "Balance", Value = data.GiftCardInfo.Balance.ToString(CultureInfo.InvariantCulture) });
            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "ResponseCode", Value = data.ResponseCode.ToString(CultureInfo.InvariantCulture) });
            if (!string.IsNullOrEmpty(data.ResponseText))
                messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "ResponseText", Value = data.ResponseText });

            messageInfoList.Add(messageInfo);

            return RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.PaymentOut, evt, MessagePriorityType.Normal, messageInfoList);
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static RenrotecMessage CreateActivationMessage(Guid sendingDeviceId, GiftCardTransactionResponse data)
        {
            string theMessage = PrepareMessagePayload(sendingDeviceId, data, RenrotecEvent.GiftCardActivated);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardActivated, MessagePriorityType.Normal, sendingDeviceId)
            {
                SessionId = data.SessionId,
                SourceId = sendingDeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateReloadMessage(Guid sendingDeviceId, GiftCardTransactionResponse data)
        {
            string theMessage = PrepareMessagePayload(sendingDeviceId, data, RenrotecEvent.GiftCardReloaded);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardReloaded, MessagePriorityType.Normal, sendingDeviceId)
            {
                SessionId = data.SessionId,
                SourceId = sendingDeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCashoutMessage(Guid sendingDeviceId, GiftCardTransactionResponse data)
        {
            string theMessage = PrepareMessagePayload(sendingDeviceId, data, RenrotecEvent.GiftCardCashout);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardCashout, MessagePriorityType.Normal, sendingDeviceId)
            {
                SessionId = data.SessionId,
                SourceId = sendingDeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateRefundMessage(Guid sendingDeviceId, GiftCardTransactionResponse data, Payment payment)
        {
            string theMessage = PrepareMessagePayload(sendingDeviceId, data, RenrotecEvent.GiftCardRefundResponce, payment);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardRefundResponce, MessagePriorityType.Normal, sendingDeviceId)
            {
                SessionId = data.SessionId,
                SourceId = sendingDeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateSaleMessage(Guid sendingDeviceId, GiftCardTransactionResponse data, Payment payment)
        {
            string theMessage = PrepareMessagePayload(sendingDeviceId, data, RenrotecEvent.GiftCardPaymentResponse, payment);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.GiftCardSaleResponse, MessagePriorityType.Normal, sendingDeviceId)
            {
                SessionId = data.SessionId,
                SourceId = sendingDeviceId,
                Payload = theMessage
            };
            Log.Debug(theMessage);
            return gm;
        }

    }
}
