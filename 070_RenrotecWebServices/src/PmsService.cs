/*
 * Looks up residents in the property-management system through the adapter that the factory
 * reports as current, and limits each lookup to a 30-second wait. A lookup by card swipe reuses
 * the card-number path, using the swipe's masked PAN.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.ServiceModel;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using Renrotec.Common;
using CyvoFen.OrderEntry.PmsManagement;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.WebServices
{
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.PmsService", "RENROTEC PMS web service API")]
    public class PmsService : IPmsService
    {
        /// <summary>
        /// 30 second timeout
        /// </summary>
        private const int TIMEOUT = 30000;

        private readonly IPmsAdapterFactory _pmsAdapterFactory;

        public PmsService(IPmsAdapterFactory pmsAdapterFactory)
        {
            _pmsAdapterFactory = pmsAdapterFactory;
        }

        public Task<Resident> GetResidentByCardSwipe(PaymentCardSwipe cardSwipe)
        {
            return GetResidentByCardNumber(cardSwipe.MaskedPAN);
        }

        public async Task<Resident> GetResidentByCardNumber(string cardNumber)
        {
            var pmsAdapter = _pmsAdapterFactory.GetCurrentPmsAdapter();

            var inquireTask = pmsAdapter.InquireByCardNumberAsync("Order Entry", cardNumber);
            // WhenAny races the inquiry against a 30000 ms delay. If the delay finishes first, the
            // inquiry is not cancelled; it simply stops being awaited.
            await Task.WhenAny(inquireTask, Task.Delay(TIMEOUT));

            // IsCompleted is also true for faulted or cancelled tasks, and in those cases Result
            // throws an AggregateException that wraps the failure.
            if (inquireTask.IsCompleted)
                return inquireTask.Result;
            else
                throw new TimeoutException();
        }

        public async Task<List<Resident>> GetResidentsByRoomNumber(string roomNumber)
        {
            var pmsAdapter = _pmsAdapterFactory.GetCurrentPmsAdapter();

            var inquireTask = pmsAdapter.InquireByRoomAsync("Order Entry", roomNumber);
            await Task.WhenAny(inquireTask, Task.Delay(TIMEOUT));

            if (inquireTask.IsCompleted)
                return inquireTask.Result.ToList();
            else
                throw new TimeoutException();
        }
    }
}
