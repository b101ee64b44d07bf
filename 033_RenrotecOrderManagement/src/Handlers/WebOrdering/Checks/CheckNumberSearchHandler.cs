/*
 * Looks up a single check by its CheckNumber and returns it as a WebOrderingCheck. It works like
 * the id-based lookup, except that both the session and the check are resolved from the number
 * alone. The number is required up front. Totals are refreshed, the check is mapped with caching
 * disabled, and the compatibility update is applied to the result. Only the JToken overload is
 * implemented.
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

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
  public class CheckNumberSearchHandler : IWebOrderHandler<WebOrderingCheck>
  {
    private readonly ISessionManager _sessionManager;
    private readonly ICheckService _checkService;
    private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
    private const string HandlerType = "checks/number";

    public CheckNumberSearchHandler(ISessionManager sessionManager, 
      ICheckService checkService,
      IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
    {
      _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
      _checkService = checkService.ThrowIfNull(nameof(checkService));
      _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
    }

    public bool IsLoggable => false;
    public bool AuditLogEnabled => false;
    public string Type => HandlerType;

    /// <summary>
    /// Throws NotImplementedException, so callers must use Handle(JToken).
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
      // A null token leaves reqcheck null, and reading CheckNumber on the next line then throws
      // NullReferenceException.
      var reqcheck = token?.ToObject<WebOrderingCheck>();
      // A request without CheckNumber is rejected here, with the property name as the error
      // argument, before any session is touched.
      reqcheck.CheckNumber.ThrowIfNull(nameof(reqcheck.CheckNumber));
      var checkNumber = reqcheck.CheckNumber.Value;

      // Only the number is passed, so any other fields in the request play no part in choosing the
      // session.
      var usersession = _sessionManager.GetAndValidateCheckSession(checkNumber);
      var check = usersession.GetCheckByNumber(checkNumber);
      // A session that does not contain this number raises the webordering_invalid_check error.
      check.ThrowIfNull(CommonResource.webordering_invalid_check);

      // Totals are refreshed before mapping so the returned amounts match the check's current
      // items.
      _checkService.UpdateCheckTotals(check);

      var response = Mapper.Map<WebOrderingCheck>(check, c => c.DisableCache = true);
      _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(response);

      return response;
    }

    object IWebOrderHandler.Handle(JToken token) => Handle(token);
  }
}
