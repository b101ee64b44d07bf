using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Reactive.Subjects;
using System.Collections.Generic;

using log4net;
using Newtonsoft.Json;
using Topic = Renrotec.Common.Topic.RenrotecTopic;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Drawer;
using Renrotec.DAL.DTO.Roles;
using Unity;
using Renrotec.CacheManagement;
using Renrotec.SessionManagement;
using Renrotec.ConfigurationManagement;
using DrawerAssignments = Renrotec.DAL.DTO.Drawer.DrawerAssignments;

namespace Renrotec.DrawerManagement
{
  /// <summary>
  /// IDrawerManager - Interface.
  /// </summary>
  public interface IDrawerManager
  {
    /// <summary>
    /// Gets users for drawer assignment.
    /// </summary>
    /// <returns>List of Drawer assignments.</returns>
    List<DrawerUser> GetUsersForDrawerAssignment();

    /// <summary>
    /// Gets devices with drawers.
    /// </summary>
    /// <returns></returns>
    List<DeviceDrawer> GetDevicesWithDrawer();

    /// <summary>
    /// Publishes drawer assignments.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="deviceDrawers">Device Drawer list.</param>
    /// <returns>true/false - Succesful operation.</returns>
    bool PublishDrawerAssignments(Guid deviceId, List<DeviceDrawer> deviceDrawers);

    /// <summary>
    /// Unassign drawer from user.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">User id.</param>
    void UnassignUserDrawerByUserId(Guid deviceId, Guid userId);

    /// <summary>
    /// Unassign drawer by drawer ID.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="drawerId">Drawer id.</param>
    void UnassignUserDrawerByDrawerId(Guid deviceId, Guid drawerId);

    /// <summary>
    /// Unassign all drawers.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    void UnassignAllUserDrawers(Guid deviceId);

    /// <summary>
    /// Gets the drawer assignments timestamp.
    /// </summary>
    /// <returns>DateTime timestamp of last drawer assignment update.</returns>
    DateTime GetDrawerAssignmentsTimestamp();

    /// <summary>
    /// Gets the drawer assigned to user by device and user id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">Null or User ID - Drawer resulted is assigned to user.</param>
    /// <returns>Guid id of assigned drawer, empty Guid if no available drawer.</returns>
    Guid GetDrawerIdAssignedToUser(Guid deviceId, Guid? userId);

    /// <summary>
    /// Gets the drawer by device and drawer id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="drawerId">Drawer ID.</param>
    /// <returns>Drawer if found or null if not.</returns>
    CashDrawer GetDrawerByDrawerId(Guid deviceId, Guid drawerId);

    /// <summary>
    /// Gets the drawer assigned to user by device and user id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">User ID.</param>
    /// <returns>Drawer if found or null if not.</returns>
    CashDrawer GetDrawerByUserId(Guid deviceId, Guid userId);

    /// <summary>
    /// Gets drawers DSR name.
    /// </summary>
    /// <param name="drawerIds">List of drawers.</param>
    /// <returns>Drawers DSR name - Format is Device name + Drawer name.</returns>
    Dictionary<Tuple<Guid, Guid>, string> GetDsrDrawerNames(List<Guid> drawerIds);

    /// <summary>
    /// Gets the device drawers that are in sessions or paid outs.
    /// </summary>
    /// <returns>List of device drawers that are in sessions or paid outs.</returns>
    List<DeviceDrawer> GetDeviceDrawersThatAreInSessionsOrPaidOuts();
  }

  public class DrawerManager : IDrawerManager
  {
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private static ConfigurationManager cm = new ConfigurationManager();

    #region Private members

    private readonly ICacheManager _cacheManager;
    private readonly ISessionManager _sessionManager;

    public static IObservable<Tuple<Topic, RenrotecMessage>> PublishedMessages { get; }
    private static readonly Subject<Tuple<Topic, RenrotecMessage>> _publishedMessages;

    #endregion Private members

    static DrawerManager()
    {
      _publishedMessages = new Subject<Tuple<Topic, RenrotecMessage>>();
      // Synchronize serializes notifications, so subscribers never receive two messages at the
      // same time even when publishers run on different threads.
      PublishedMessages = _publishedMessages.Synchronize();
    }

    /// <summary>
    /// DrawerManager Constructor.
    /// </summary>
    /// <param name="cacheManager">CacheManager.</param>
    /// <param name="sessionManager">SessionManager.</param>
    public DrawerManager(ICacheManager cacheManager, ISessionManager sessionManager)
    {
      // Both dependencies are required, because every method reads from the cache or the session
      // manager.
      if (cacheManager == null) throw new ArgumentNullException(nameof(cacheManager));
      if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));

      _cacheManager = cacheManager;
      _sessionManager = sessionManager;
    }

    /// <summary>
    /// Gets users for drawer assignment.
    /// </summary>
    /// <returns>List of Drawer assignments.</returns>
    public List<DrawerUser> GetUsersForDrawerAssignment()
    {
      #region Get Drawer assignment data for response

      var returnList = new List<DrawerUser>();

      try
      {
        // gets all users
        var allUsers = _cacheManager.Users;

        // gets all enabled users
        var allEnabledUsers = new List<User>();
        // With no user cache the result is empty, even when drawer assignments exist.
        if (allUsers != null)
        {
          var enabledUsers = allUsers.Where(u => u.Disabled == false).ToList();
          foreach (var ur in enabledUsers) allEnabledUsers.Add(ur);

          // add enabled users from cache
          if (allEnabledUsers.Any())
          {
            foreach (var allEnabledUser in allEnabledUsers)
            {
              returnList.Add(new DrawerUser
              {
                UserId = allEnabledUser.UserId,
                UserFullName = allEnabledUser.FullName
              });
            }
          }

          // add users currently assigned to a drawer
          if (_cacheManager.DrawerAssignments.CacheData != null)
          {
            // Users already assigned to a drawer are added even when they are disabled or no
            // longer in the user cache. This keeps existing assignments visible in the list.
            var assingedUsers = _cacheManager.DrawerAssignments.CacheData.DeviceDrawers?.SelectMany(dd => dd.CashDrawers.SelectMany(d => d.DrawerUsers));
            if (assingedUsers != null && assingedUsers.Any())
            {
              // add only unique users
              returnList.AddRange(assingedUsers.Where(t => !returnList.Select(tl => tl.UserId).Contains(t.UserId)));
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetUsersForDrawerAssignment error={0}", ex);
        throw;
      }

      #endregion Get Drawer assignment data for response

      return returnList;
    }

    /// <summary>
    /// Gets devices with drawers.
    /// </summary>
    /// <returns></returns>
    public List<DeviceDrawer> GetDevicesWithDrawer()
    {
      #region Get Drawer assignment data for response

      List<DeviceDrawer> returnList = new List<DeviceDrawer>();

      try
      {
        // get all device drawers for response from cache
        returnList = _cacheManager.DrawerAssignments.CacheData.DeviceDrawers.OrderBy(o => o.DeviceName).ToList();
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetUsersForDrawerAssignment error={0}", ex);
        throw;
      }

      #endregion Get Drawer assignment data for response

      // Callers can rely on a non-null list.
      return returnList ?? new List<DeviceDrawer>();
    }

    /// <summary>
    /// Gets drawers DSR name.
    /// </summary>
    /// <param name="drawerIds">List of drawers.</param>
    /// <returns>Drawers DSR name - Format is Device name + Drawer name.</returns>
    public Dictionary<Tuple<Guid, Guid>, string> GetDsrDrawerNames(List<Guid> drawerIds)
    {
      try
      {
        var returnValue = new Dictionary<Tuple<Guid, Guid>, string>();
        var st = GetDeviceDrawersThatAreInSessionsOrPaidOuts();
        foreach (var deviceDrawer in st)
        {
          foreach (var drawerId in drawerIds)
          {
            // The key pairs the device with the drawer, so the same drawer id on two devices
            // yields two entries, one per device.
            var key = Tuple.Create(deviceDrawer.DeviceId, drawerId);
            CashDrawer cashDrawer = deviceDrawer.CashDrawers.FirstOrDefault(x => x.DrawerId == drawerId);
            // A drawer id is named only when its device has that drawer in a session or paid out.
            // Ids with no match are left out of the dictionary rather than mapped to an empty
            // name.
            if (cashDrawer != null && !returnValue.ContainsKey(key))
            {
              // For example, device "Front" with drawer "Drawer 1" gives "Front - Drawer 1".
              returnValue.Add(key, $"{deviceDrawer.DeviceName} - {cashDrawer.DrawerName}");
            }
          }
        }

        return returnValue;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw;
      }
    }

    /// <summary>
    /// Gets the device drawers that are in sessions or paid outs.
    /// </summary>
    /// <returns>List of device drawers that are in sessions or paid outs.</returns>
    public List<DeviceDrawer> GetDeviceDrawersThatAreInSessionsOrPaidOuts()
    {
      try
      {
        var returnValue = new List<DeviceDrawer>();
        var deviceDrawers = GetDevicesWithDrawer();
        // Sessions are read once for the whole scan. Paid outs are fetched again from the session
        // manager for each drawer check below.
        var userSessions = _sessionManager.GetUserSessions(true, true, false, true);
        foreach (var deviceDrawer in deviceDrawers)
        {
          // Check if device has any drawers that either are in a session or have a paidout
          if (deviceDrawer.CashDrawers.Any(x => userSessions.Any(us => us.DrawerId == x.DrawerId && us.DeviceId == deviceDrawer.DeviceId)) ||
              deviceDrawer.CashDrawers.Any(x => _sessionManager.GetPaidOuts().Any(po=>po.DrawerId == x.DrawerId && po.DeviceId == deviceDrawer.DeviceId)))
          {
            // Checks if drawer is in session or paidout
            var resultDrawers = new List<CashDrawer>();
            foreach (var drawer in deviceDrawer.CashDrawers)
            {
              // A drawer is kept if it is in a session or has a paid out. It is skipped only when
              // neither holds.
              if (!userSessions.Any(us => us.DrawerId == drawer.DrawerId && us.DeviceId == deviceDrawer.DeviceId) &&
                  !_sessionManager.GetPaidOuts().Any(po => po.DrawerId == drawer.DrawerId && po.DeviceId == deviceDrawer.DeviceId))
                continue;
              // if yes, add it to list
              resultDrawers.Add(drawer);
            }


            // A new DeviceDrawer is built that holds only the matching drawers, so the list read
            // from the cache is not narrowed here.
            returnValue.Add(new DeviceDrawer
            {
              DeviceId = deviceDrawer.DeviceId,
              DeviceName = deviceDrawer.DeviceName,
              CashDrawers = resultDrawers
            });
          }
        }
        return returnValue;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw;
      }
    }

    /// <summary>
    /// Publishes drawer assignments.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="deviceDrawers">Device Drawer list.</param>
    /// <returns>true/false - Succesful operation.</returns>
    public bool PublishDrawerAssignments(Guid deviceId, List<DeviceDrawer> deviceDrawers)
    {
      #region Update cache with new drawer assignments

      try
      {
        // create data payload for cache update
        DrawerAssignments drawerAssignments = new DrawerAssignments
        {
          TimeStamp = DateTime.Now,
          DeviceDrawers = deviceDrawers
        };

        Log.DebugFormat("PublishDrawerAssignments: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(deviceDrawers));

        // Also true when the list itself is empty. This only logs a warning, and the cache is
        // still overwritten with the empty assignments.
        if (!deviceDrawers.Any(dd => dd.CashDrawers.Any()))
        {
          Log.WarnFormat("Empty cash drawer detected, something really wrong occured: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(deviceDrawers));
        }

        // update cache with drawer assignments
        _cacheManager.UpdateDrawerAssignmentCache(deviceId, drawerAssignments);

        // Returns true on every path that does not throw. A failure surfaces as a rethrown
        // exception, never as false.
        return true;
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("PublishDrawerAssignments error={0}", ex);
        throw;
      }

      #endregion Update cache with new drawer assignments
    }

    /// <summary>
    /// Unassign a drawer from a user.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">User ID.</param>
    public void UnassignUserDrawerByUserId(Guid deviceId, Guid userId)
    {
      #region Unassign drawer from user

      try
      {
        // The full assignment set for every device is read, edited and published back whole.
        var deviceDrawers = GetDevicesWithDrawer();
        foreach (DeviceDrawer dDrawer in deviceDrawers)
        {
          foreach (CashDrawer cDrawer in dDrawer.CashDrawers)
          {
            // Removes the user from every drawer on every device, not just on deviceId. deviceId
            // is only passed on to the cache update.
            cDrawer.DrawerUsers.RemoveAll(o => o.UserId == userId);
          }
        }

        PublishDrawerAssignments(deviceId, deviceDrawers.ToList());
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw;
      }

      #endregion Unassign drawer from user
    }

    /// <summary>
    /// Unassign drawer by drawer ID.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="drawerId">Drawer ID.</param>
    public void UnassignUserDrawerByDrawerId(Guid deviceId, Guid drawerId)
    {
      #region Unassign drawer from user

      try
      {
        // The full assignment set for every device is read, edited and published back whole.
        var deviceDrawers = GetDevicesWithDrawer();
        foreach (DeviceDrawer dDrawer in deviceDrawers)
        {
          var drawer = dDrawer.CashDrawers.FirstOrDefault(o => o.DrawerId == drawerId);
          // Clears all users from a drawer with this id on any device. Devices without it are left
          // unchanged.
          drawer?.DrawerUsers.Clear();
        }

        PublishDrawerAssignments(deviceId, deviceDrawers.ToList());
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw ex;
      }

      #endregion Unassign drawer from user
    }

    /// <summary>
    /// Unassign all drawers from all users.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    public void UnassignAllUserDrawers(Guid deviceId)
    {
      #region Unassign drawer from user

      try
      {
        // The full assignment set for every device is read, edited and published back whole.
        var deviceDrawers = GetDevicesWithDrawer();
        foreach (DeviceDrawer dDrawer in deviceDrawers)
        {
          foreach (CashDrawer cDrawer in dDrawer.CashDrawers)
          {
            // Drawers stay listed with no users, which triggers the empty-drawer warning in
            // PublishDrawerAssignments only if no device has drawers at all.
            cDrawer.DrawerUsers.Clear();
          }
        }

        PublishDrawerAssignments(deviceId, deviceDrawers.ToList());
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        throw;
      }

      #endregion Unassign drawer from user
    }

    /// <summary>
    /// Gets the drawer assignments timestamp.
    /// </summary>
    /// <returns>DateTime timestamp of last drawer assignment update.</returns>
    public DateTime GetDrawerAssignmentsTimestamp()
    {
      #region Get drawer assignment timestamp

      try
      {
        // Throws, after logging, when the cache has no assignment data yet.
        return _cacheManager.DrawerAssignments.CacheData.TimeStamp;
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetDrawerAssignmentsTimestamp error={0}", ex);
        throw;
      }

      #endregion Get drawer assignment timestamp
    }

    /// <summary>
    /// Gets the drawer assigned to user by device and user id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">Null or User ID - Drawer resulted is assigned to user.</param>
    /// <returns>Guid id of assigned drawer, empty Guid if no available drawer.</returns>
    public Guid GetDrawerIdAssignedToUser(Guid deviceId, Guid? userId)
    {
      #region Get the assigned drawer to user id

      try
      {
        DeviceDrawer deviceDrawer = _cacheManager.DrawerAssignments.CacheData.DeviceDrawers.FirstOrDefault(d => d.DeviceId == deviceId);

        // A null user id, or an unknown device, gives Guid.Empty and never an exception.
        if (userId != null && deviceDrawer != null)
        {
          // If the user is listed on several drawers of the device, the first drawer in list order
          // wins.
          var drawer = deviceDrawer.CashDrawers.FirstOrDefault(d => d.DrawerUsers.Any(drUser => drUser.UserId == userId));

          return drawer?.DrawerId ?? Guid.Empty;
        }

        return Guid.Empty;
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetDrawerIdAssignedToUser error={0}", ex);
        throw;
      }

      #endregion Get the assigned drawer to user id
    }

    /// <summary>
    /// Gets the drawer by drawer id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="drawerId">Drawer ID.</param>
    /// <returns>Drawer if found or null if not.</returns>
    public CashDrawer GetDrawerByDrawerId(Guid deviceId, Guid drawerId)
    {
      #region Get the drawer by drawer id

      try
      {
        DeviceDrawer deviceDrawer = _cacheManager.DrawerAssignments.CacheData.DeviceDrawers.FirstOrDefault(d => d.DeviceId == deviceId);

        if (deviceDrawer != null)
        {
          // An empty drawer id selects the device's first drawer, or null when the device has
          // none.
          if (drawerId == Guid.Empty)
          {
            return deviceDrawer.CashDrawers.FirstOrDefault();
          }

          return deviceDrawer.CashDrawers.FirstOrDefault(d => d.DrawerId == drawerId);
        }

        return null;
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetDrawerByDrawerId error={0}", ex);
        throw;
      }

      #endregion Get the drawer by drawer id
    }

    /// <summary>
    /// Gets the drawer by user id.
    /// </summary>
    /// <param name="deviceId">Device ID.</param>
    /// <param name="userId">User ID.</param>
    /// <returns>Drawer if found or null if not.</returns>
    public CashDrawer GetDrawerByUserId(Guid deviceId, Guid userId)
    {
      #region Get the drawer by user id

      try
      {
        DeviceDrawer deviceDrawer = _cacheManager.DrawerAssignments.CacheData.DeviceDrawers.FirstOrDefault(d => d.DeviceId == deviceId);

        if (deviceDrawer != null)
        {
          // Null when the user has no drawer on this device. The user's drawers on other devices
          // are not considered.
          return deviceDrawer.CashDrawers.FirstOrDefault(d => d.DrawerUsers.Any(du => du.UserId == userId));
        }

        return null;
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("GetDrawerByUserId error={0}", ex);
        throw;
      }

      #endregion Get the drawer by user id
    }
  }

  public static class UnityConfiguration
  {
    public static void Configure(IUnityContainer container)
    {
      // Registered without a lifetime manager, so Unity creates a new DrawerManager on each
      // resolve. The observable and logger are static and are shared across all instances.
      container.RegisterType<IDrawerManager, DrawerManager>();
    }
  }
}
