using System;
using System.Collections.Generic;
using AutoMapper;
using Renrotec.Common.Utils;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
  public class CheckCreateHandler : IWebOrderHandler<WebOrderingCheck>
  {
    private readonly ICheckService _checkService;
    private readonly IOrderManager _orderManager;
    private readonly ISessionManager _sessionManager;
    private readonly IWebOrderingValidationService _webOrderingValidationService;
    private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
    private const string HandlerType = "checks/create";

    public CheckCreateHandler(ICheckService checkService, 
      IOrderManager orderManager, 
      ISessionManager sessionManager,
      IWebOrderingValidationService webOrderingValidationService,
      IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
    {
      _checkService = checkService.ThrowIfNull(nameof(checkService));
      _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
      _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
      _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
      _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
    }

    /// <summary>
    /// Creation is logged and audited, unlike the read-only check handlers.
    /// </summary>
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
      // The token must be non-null; reqcheck is dereferenced below without a null check.
      var reqcheck = token?.ToObject<WebOrderingCheck>();

      _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(reqcheck);

      //This is to prevent the order time (OrderSubmitTimes) to 
      //be adjusted by web ordering time ahead.
      _checkService.CalculateSubmitTimes(reqcheck);
      // Cleared after submit times are calculated, so the request's own id and number are not
      // carried into the mapped check.
      reqcheck.CheckId = null;
      reqcheck.CheckNumber = null;

      // Every validation runs before any session is created, so a rejected request leaves no
      // session behind. The first failing rule decides the error.
      _webOrderingValidationService.ThrowIfInvalidOrderType(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidOrderItems(reqcheck);
      _webOrderingValidationService.ThrowIfOutOfStock(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidAdjustments(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidGratuities(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidAreaOrLocation(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidCheckPayments(reqcheck,false);
      _webOrderingValidationService.ThrowIfInvalidCombo(reqcheck);
      _webOrderingValidationService.ThrowIfInvalidServer(reqcheck);

      //Info: All checks will belong to 'Server' at the moment
      var serverDeviceId = _orderManager.RegisterServerDevice();
      // Each created check gets a fresh session on the server device, with an empty guid, no extra
      // ids and the current business date.
      var sessionId = _sessionManager.CreateUserSession(serverDeviceId, Guid.Empty, new List<Guid>(), ApplicationSettings.GetCurrentBusinessDate());
      var usersession = _sessionManager.GetUserSession(sessionId);

      //Create check
      var wocheck = Mapper.Map<Check>(reqcheck, c => c.DisableCache = true);
      usersession.Checks.Add(wocheck);
      usersession.CheckCreatedCount++;
      // A missing guest count becomes a party of 0.
      usersession.NumberInParty = reqcheck.GuestCount ?? 0;

      //update local var with added order items and sequences
      var check = usersession.GetCheckById(wocheck.CheckId);

      //Info: Important, moved before item updates as
      //order information is disabled to update once order item 
      //taken some slots. Eg TotalItems -> this is (need for multiple item coupon)
      //updating right after items, adding two variables to attach
      //customer information to check.
      _checkService.AttachCustomerToCheck(usersession, check);
      _checkService.UpdateLoctionByArea(check, usersession, reqcheck.AreaId, reqcheck.LocationId);
      _checkService.UpdateOrderItemInfo(check);

      //Not mapped.
      _checkService.UpdateCheckSubmitTimes(reqcheck, check);

      // Adjustments are applied before combos and gratuities.
      _checkService.ApplyAdjustments(check);

      _checkService.ApplyCombos(usersession, check);
      _checkService.ApplyGratuities(check);
      // Runs after adjustments, combos and gratuities, so the totals see every earlier change to
      // the check.
      _checkService.UpdateCheckTotals(check);

      //Update session with fns device details and tax engine
      //details.
      _sessionManager.UpdateTaxForSession(sessionId, serverDeviceId);
      _sessionManager.UpdateSessionProperties(usersession, check, reqcheck);

      //This method shoudl be here since there is a synchronisation
      //process needed between child-master checks.
      _checkService.SyncMasterCheck(usersession, check);

      // Parked only after the master check sync, so the parked session holds the synced check.
      _sessionManager.ParkUserSession(usersession.SessionId);

      // Mapped back from the stored check rather than echoing the request. It gets the same
      // compatibility update applied to the inbound check at 151.
      var response = Mapper.Map<WebOrderingCheck>(check, c => c.DisableCache = true);
      _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(response);

      return response;
    }

    object IWebOrderHandler.Handle(JToken token) => Handle(token);
  }
}
