/*
 * Root object that Save serializes to XML and Load reads back, holding the request and response
 * queues. The constructor starts both lists empty, so a fresh repository never has null queues.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    [Serializable]
    public class OfflineQueueRepositoryObject
    {
        [DataMember]
        public List<QueuedPaymentRequest> QueuedPaymentRequests;
        [DataMember]
        public List<QueuedPaymentResponse> QueuedPaymentResponses;

        public OfflineQueueRepositoryObject()
        {
            QueuedPaymentRequests = new List<QueuedPaymentRequest>();
            QueuedPaymentResponses = new List<QueuedPaymentResponse>();
        }
    }
}
