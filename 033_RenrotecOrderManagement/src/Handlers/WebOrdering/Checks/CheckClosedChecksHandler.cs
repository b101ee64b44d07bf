/*
 * Returns every closed check found in the current user sessions as WebOrderingCheck objects,
 * optionally packed into a WOAPIResponse. The JToken overload collects checks from all sessions,
 * keeps those with a CloseDateTime, and orders them by number. It recomputes their totals and maps
 * them. It drops any check whose LocationId is Guid.Empty and records each remaining check's
 * location in the cache. It then applies the compatibility update before returning an array. The
 * parameterless overload runs that query and returns the array base64-encoded, reporting any
 * exception through the response instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using AutoMapper;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
  public class CheckClosedChecksHandler : IWebOrderHandler<WebOrderingCheck[]>
  {
    private readonly ICheckService _checkService;
    private readonly ISessionManager _sessionManager;
    private readonly ICacheManager _cacheManager;
    private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
    private const string HandlerType = "checks/closed";

    public CheckClosedChecksHandler(ICheckService checkService, 
      ISessionManager sessionManager, 
      ICacheManager cacheManager,
      IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
    {
      _checkService = checkService.ThrowIfNull(nameof(checkService));
      _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
      _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
      _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
    }

    public bool IsLoggable => false;
    public bool AuditLogEnabled => false;
    public string Type => HandlerType;

    public bool CanHandle(WebOrderingRequest request)
    {
      // Matching is exact and case-sensitive: "checks/closed" matches, "Checks/Closed" does not.
      return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
    }

    /// <summary>
    /// The token is never read, so the result depends only on the sessions held by the session
    /// manager at call time.
    /// </summary>
    public WebOrderingCheck[] Handle(JToken token)
    {

      // Totals are recalculated on the source Check before mapping, so the mapped WebOrderingCheck
      // carries the refreshed amounts; the CheckNumber ordering is kept through the mapping.
      var query = Mapper.Map<List<Check>, List<WebOrderingCheck>>(_sessionManager.GetUserSessions(true, false)
            .SelectMany(usersession => usersession.Checks)
            .Where(x => x.CloseDateTime.HasValue)
            .OrderBy(check => check.CheckNumber)
            .Do(check => _checkService.UpdateCheckTotals(check))
            .ToList(), c => c.DisableCache = true)
            .Where(check => check.LocationId != Guid.Empty)
            .Do(check => _cacheManager.UpdateAssignedCheckLocation(check)
            );

      query.ToList().ForEach(check =>
      {
        _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check);
      });

      return query.ToArray();
    }

    public WOAPIResponse Handle()
    {
      var response = new WOAPIResponse();
      try
      {
        // The null argument selects the one-parameter overload, which ignores its token.
        var checks = Handle((JToken)null);
        using (var stream = new MemoryStream())
        {
          // JsonData ends up holding base64 text of the binary-serialized array, not JSON.
          new BinaryFormatter().Serialize(stream, checks);
          response.JsonData = Convert.ToBase64String(stream.ToArray());
        }
        response.isSuccess = true;
      }
      catch (Exception ex)
      {
        // Any exception from querying or serializing becomes isSuccess false with the message
        // prefixed by "Error : "; nothing is rethrown.
        response.isSuccess = false;
        response.Message = string.Format("Error : {0}", ex.Message);
      }
      return response;
    }

    object IWebOrderHandler.Handle(JToken token) => Handle(token);

    WOAPIResponse IWebOrderHandler.Handle() => Handle();
  }
}
