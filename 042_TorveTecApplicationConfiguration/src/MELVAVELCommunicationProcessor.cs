/*
 * Wraps two MELVAVEL client proxy calls for one site: device registration and dispatch token
 * retrieval, each logged at debug level. The site id fixed at construction is used for
 * registration, while the token request takes its site id as an argument.
 */
using System;
using System.Reflection;

using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;

using log4net;

namespace TorveTec.Application.ConfigurationChangeManager
{
  public class MELVAVELCommunicationProcessor
  {
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private readonly Guid _siteId;

    public MELVAVELCommunicationProcessor(Guid siteId)
    {
      _siteId = siteId;
    }

    public Guid RegisterDeviceToMELVAVEL(Guid registrationId, string deviceCode)
    {
      Log.DebugFormat("Registering device to MELVAVEL {0}:{1}", registrationId, deviceCode);
      // Guid.Empty is the result when the proxy returns no device or a device without an id, so
      // callers must test for it.
      var deviceId = Guid.Empty;

      var device = ClientProxy.RegisterNewDevice(_siteId, registrationId, deviceCode);
      if (device != null && device.DeviceId != Guid.Empty)
      {
        deviceId = device.DeviceId;
      }

      Log.DebugFormat("Registration result: {0}", deviceId);
      return deviceId;
    }

    public string GetDispatchToken(Guid siteId, Guid userId)
    {
      Log.DebugFormat("Getting a dispatch token from MELVAVEL. SiteId: {0}, UserId: {1}", siteId, userId);
      // The siteId argument is passed through here, not the one held in _siteId.
      var bearerToken = ClientProxy.GetDispatchToken(siteId, userId);
      return bearerToken;
    }
  }
}
