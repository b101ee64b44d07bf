/*
 * Returns one check, looked up by its CheckId, as a WebOrderingCheck. The request token is
 * deserialized and used to find and validate the owning session. The check is fetched from that
 * session by id, its totals are recalculated, and the result is mapped with caching disabled. The
 * compatibility update is applied to the mapped result. Only the JToken overload does work; the
 * parameterless one throws.
 */
using System;
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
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
  public class CheckGetHandler : IWebOrderHandler<WebOrderingCheck>
  {
    private readonly ISessionManager _sessionManager;
    private readonly ICheckService _checkService;
    private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
    private const string HandlerType = "checks/get";

    public CheckGetHandler(ISessionManager sessionManager, 
      ICheckService checkService,
      IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
    {
      _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
      _checkService = checkService.ThrowIfNull(nameof(checkService));
      _webOrderingCompatibilityManager =  webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
    }

    public bool IsLoggable => false;
    public bool AuditLogEnabled => false;
    public string Type => HandlerType;

    /// <summary>
    /// This overload throws NotImplementedException, so callers must go through Handle(JToken).
    /// </summary>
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
      // A null token yields a null reqcheck, which is then passed to the session lookup as is.
      var reqcheck = token?.ToObject<WebOrderingCheck>();
      var usersession = _sessionManager.GetAndValidateCheckSession(reqcheck);
      // CheckId is nullable; if the request omits it, .Value throws InvalidOperationException
      // before the check lookup runs.
      var check = usersession.GetCheckById(reqcheck.CheckId.Value);
      // A session that exists but does not contain this id raises the webordering_invalid_check
      // error.
      check.ThrowIfNull(CommonResource.webordering_invalid_check);

      // Totals are recomputed before mapping so the response reflects the check's current items
      // rather than stale stored amounts.
      _checkService.UpdateCheckTotals(check);

      var response = Mapper.Map<WebOrderingCheck>(check, c => c.DisableCache = true);
      _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(response);

      return response;
    }

    object IWebOrderHandler.Handle(JToken token) => Handle(token);
  }
}
