using AutoMapper;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.ScheduleManagement;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Configuration;
using CyvoFen.Framework.Core.Extensions;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Handles "checks/additemsandsubmit": validates the items, adds them to an existing check,
    /// recalculates it and returns the updated check in the web ordering shape.
    /// </summary>
    public class CheckAddItemsAndSubmitHandler : IWebOrderHandler<WebOrderingCheck>
    {
        private const string HandlerType = "checks/additemsandsubmit";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly IOrderManager _orderManager;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly ScheduleManager _scheduleManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckAddItemsAndSubmitHandler(
            ICheckService checkService,
            IOrderManager orderManager,
            ISessionManager sessionManager,
            IWebOrderingValidationService webOrderingValidationService,
            ScheduleManager scheduleManager,
            IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _scheduleManager = scheduleManager.ThrowIfNull(nameof(scheduleManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager)) ;
        }

        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;

        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingCheck Handle(JToken token)
        {
            // Prepare the request
            var typedRequest = token?.ToObject<WebOrderingCheck>();

            // Microsite backward compatibilities 
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(typedRequest);

            // Validations
            _webOrderingValidationService.ThrowIfInvalidOrderItems(typedRequest);

            // Thrown exceptions that indicates out of stock if needed
            _webOrderingValidationService.ThrowIfOutOfStock(typedRequest); 

            // As all the sessions should be already loaded, we call directly get & validate
            var session = _sessionManager.GetAndValidateCheckSession(typedRequest);

            // Get the Check or force the error
            var check = session.GetCheckById(typedRequest.CheckId.Value);

            // Add the items that comes on the request
            _checkService.AddItemsToCheck(typedRequest, check);

            // Update submit information based on if the request has included conditions to avoid
            // the deletion or the update of old values
            _checkService.UpdateCheckSubmitTimes(typedRequest, check);

            // Recalculate order items ids and item id
            _checkService.UpdateOrderItemInfo(check);

            // Combos
            _checkService.ApplyCombos(session, check);

            // Recalculate the taxes and payments for the check
            _checkService.UpdateCheckTotals(check);

            // Call taxes for this session and check
            _sessionManager.UpdateTaxForSession(session.SessionId, session.DeviceId);

            // Update the master check
            _checkService.SyncMasterCheck(session, check);

            // Update scheduler
            _checkService.UpdateScheduler(session);

            // Before send it back, Map to the request object

            var request = AutoMapper.Mapper.Map<WebOrderingCheck>(check, opt =>
            {
                opt.DisableCache = true;
            });

            // Microsite backward compatibilities 
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(request);

            return request;

        }


        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
