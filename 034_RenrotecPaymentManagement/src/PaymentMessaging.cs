namespace Renrotec.PaymentManagement
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Reflection;
    using log4net;
    using Renrotec.Common.Events;
    using Renrotec.Common.Messages;
    using Renrotec.Common.Topic;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Objects;
    using Renrotec.Common.Utilities;

    public static class PaymentMessaging
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly bool SendExtendedData;

        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; } = _publishedMessages.Synchronize();

        public static void PublishMessage(RenrotecTopic topic, RenrotecMessage message)
        {
            try
            {
                _publishedMessages.OnNext(Tuple.Create(topic, message));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        static PaymentMessaging()
        {
            try
            {
                var setting = Renrotec.Common.Utils.SystemSettings.Instance.GetSetting("", "EnableExtendedData");
                if ((setting != null) && (!string.IsNullOrEmpty(setting.Value)))
                {
                    bool.TryParse(setting.Value, out SendExtendedData);
                }
            }
            catch (Exception e)
            {
                Log.WarnFormat("PaymentManager Constructor, Unexpected Exception: {0}", e.Message);
                SendExtendedData = false;
            }
            finally
            {
                Log.InfoFormat("PaymentManager Constructor, EnableExtendedData, Current Value = {0}", SendExtendedData);
            }
        }

        private static string GetUserSessionXmlCompressed(Guid sessionId)
        {
            var xmlCompressed = string.Empty;
            var userSession = Renrotec.SessionManagement.SessionManager.CreateInstance().GetUserSession(sessionId);
            if (userSession != null)
            {
                xmlCompressed = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(userSession));
            }
            return xmlCompressed;
        }

        private static string PrepareMessagePayload(CreditCardResponse ar, RenrotecEvent evt)
        {
            IList<MessageInfo> messageInfoList = new List<MessageInfo>();
            MessageInfo info = new MessageInfo() { Name = evt.ToString(), Value = ar.PaymentInfo.PaymentStatus.ToString() };
            info.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = ar.PaymentInfo.DeviceId.ToString() });
            MessageInfoAttrib paymentId = new MessageInfoAttrib()
            {
                Name = "PaymentId",
                Value = ar.PaymentInfo.PaymentId.ToString()
            };
            info.MessageAttrbutes.Add(paymentId);
            MessageInfoAttrib parentPaymentId = new MessageInfoAttrib()
            {
                Name = "ParentPaymentId",
                Value = ar.PaymentInfo.ParentPaymentId.ToString()
            };
            info.MessageAttrbutes.Add(parentPaymentId);
            MessageInfoAttrib paymentNumber = new MessageInfoAttrib()
            {
                Name = "PaymentNumber",
                Value = ar.PaymentInfo.PaymentNumber.ToString(CultureInfo.InvariantCulture)
            };
            info.MessageAttrbutes.Add(paymentNumber);
            MessageInfoAttrib paymentStatus = new MessageInfoAttrib()
            {
                Name = "PaymentStatus",
                Value = ar.PaymentInfo.PaymentStatus.ToString()
            };
            info.MessageAttrbutes.Add(paymentStatus);
            MessageInfoAttrib transactionStatus = new MessageInfoAttrib()
            {
                Name = "TransactionStatus",
                Value = ar.PaymentInfo.TransactionStatus.ToString()
            };
            info.MessageAttrbutes.Add(transactionStatus);
            MessageInfoAttrib offline = new MessageInfoAttrib()
            {
                Name = "Offline",
                Value = ar.PaymentInfo.Offline.ToString()
            };
            info.MessageAttrbutes.Add(offline);
            MessageInfoAttrib offlineQueuedPaymentId = new MessageInfoAttrib()
            {
                Name = "OfflineQueuedPaymentId",
                Value = ar.PaymentInfo.OfflineQueuedPaymentId.ToString()
            };
            info.MessageAttrbutes.Add(offlineQueuedPaymentId);
            MessageInfoAttrib message = new MessageInfoAttrib()
            {
                Name = "Message",
                Value = ar.Message
            };
            info.MessageAttrbutes.Add(message);
            MessageInfoAttrib referenceCode = new MessageInfoAttrib()
            {
                Name = "ReferenceCode",
                Value = ar.ReferenceCode
            };
            info.MessageAttrbutes.Add(referenceCode);
            MessageInfoAttrib approvalCode = new MessageInfoAttrib()
            {
                Name = "ApprovalCode",
                Value = ar.ApprovalCode
            };
            info.MessageAttrbutes.Add(approvalCode);
            MessageInfoAttrib amount = new MessageInfoAttrib()
            {
                Name = "Amount",
                Value = ar.RequestedAmount.ToString(CultureInfo.InvariantCulture)
            };
            info.MessageAttrbutes.Add(amount);
            MessageInfoAttrib balance = new MessageInfoAttrib()
            {
                Name = "Balance",
                Value = ar.Balance.ToString(CultureInfo.InvariantCulture)
            };
            info.MessageAttrbutes.Add(balance);
            messageInfoList.Add(info);
            return RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CreditCardPaymentResponse, MessagePriorityType.Normal, messageInfoList);
        }

        public static RenrotecMessage CreateNoSaleMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            IList<MessageInfo> messageInfoList = new List<MessageInfo>();
            MessageInfo info = new MessageInfo()
            {
                Name = "NoSale",
                Value = string.Empty
            };
            MessageInfoAttrib attrDeviceId = new MessageInfoAttrib()
            {
                Name = "DeviceId",
                Value = deviceId.ToString()
            };
            info.MessageAttrbutes.Add(attrDeviceId);
            MessageInfoAttrib attrLocationId = new MessageInfoAttrib()
            {
                Name = "LocationId",
                Value = locationId.ToString()
            };
            info.MessageAttrbutes.Add(attrLocationId);
            messageInfoList.Add(info);
            // Prepare Payment payload to be sent..
            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.NoSale, MessagePriorityType.Normal, messageInfoList);
            // Compose message to be sent...

            var noSaleMsg = new RenrotecMessage(MessagePriorityType.Normal, payload)
            {
                SessionId = sessionId,
                SourceId = deviceId,
                Event = RenrotecEvent.NoSale,
                LocationId = locationId
            };
            if (SendExtendedData)
            {
                noSaleMsg.ExtendedPayload = GetUserSessionXmlCompressed(sessionId);
            }
            return noSaleMsg;
        }

        public static RenrotecMessage CreateCashPaymentRequestMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            MessageInfo info = new MessageInfo()
            {
                Name = "CashPayment",
                Value = string.Empty
            };
            MessageInfoAttrib attrDeviceId = new MessageInfoAttrib()
            {
                Name = "DeviceId",
                Value = deviceId.ToString()
            };
            info.MessageAttrbutes.Add(attrDeviceId);
            MessageInfoAttrib attrLocationId = new MessageInfoAttrib()
            {
                Name = "LocationId",
                Value = locationId.ToString()
            };
            info.MessageAttrbutes.Add(attrLocationId);
            IList<MessageInfo> messageInfoList = new List<MessageInfo> { info };
            // Prepare Payment payload to be sent...
            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CashPayment, "CashPayment", MessagePriorityType.Normal, messageInfoList);
            // Compose message to be sent...
            var cashPaymentMsg = new RenrotecMessage(MessagePriorityType.Normal, payload)
            {
                SessionId = sessionId,
                Event = RenrotecEvent.CashPayment,
                SourceId = deviceId,
                LocationId = locationId,
            };
            if (SendExtendedData)
            {
                cashPaymentMsg.ExtendedPayload = GetUserSessionXmlCompressed(sessionId);
            }
            return cashPaymentMsg;
        }

        public static RenrotecMessage CreateCreditCardAuthorizationResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.CreditCardAuthorization);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CreditCardAuthorization, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCreditCardSaleResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.CreditCardPaymentResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CreditCardPaymentResponse, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCreditCardCaptureSaleResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.CreditCardPaymentResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CreditCardCaptureSale, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCreditCardVoidPaymentResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.CreditCardPaymentResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.VoidCreditCardPayment, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCreditCardVoidAuthorizationResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.VoidCreditCardAuthorizationResponse);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.VoidCreditCardAuthorizationResponse, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }

        public static RenrotecMessage CreateCreditCardRefundResponseMessage(CreditCardResponse ar)
        {
            string theMessage = PrepareMessagePayload(ar, RenrotecEvent.CreditCardRefundResponce);
            RenrotecMessage gm = new RenrotecMessage(RenrotecTopic.PaymentOut, RenrotecEvent.CreditCardRefundResponce, MessagePriorityType.Normal, ar.PaymentInfo.DeviceId)
            {
                SessionId = ar.PaymentInfo.SessionId,
                SourceId = ar.PaymentInfo.DeviceId,
                Payload = theMessage
            };
            if (SendExtendedData)
            {
                gm.ExtendedPayload = GetUserSessionXmlCompressed(ar.PaymentInfo.SessionId);
            }
            Log.Debug(theMessage);
            return gm;
        }
    }
}
