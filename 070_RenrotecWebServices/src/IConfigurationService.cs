/*
 * Declares the WCF service contract that devices and admin tools use for server settings, device
 * registration, menus, layouts, media, published caches and pending updates. It holds no logic,
 * only the operation shapes a host must implement. Most operations are HTTP POSTs whose request
 * body is a JSON object wrapping each parameter by name and whose result is bare JSON, so renaming
 * a parameter changes the wire format. Several cached data sets come as a publish or update call
 * that returns a DateTime, a parameterless timestamp getter and a full fetch, so clients can poll
 * the cheap timestamp and fetch the data only when it changes. Device-keyed calls often declare
 * RenrotecInvalidDeviceException as a typed fault, and the cache readers also declare
 * RenrotecCacheDataNotAvailableException so that the two cases can be told apart.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.Common.Exceptions;
using Renrotec.ConfigurationManagement;
using CyvoFen.Device.Messages;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.DTO.MediaLibrary;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.DAL.DTO.Teams;
using Renrotec.DAL.DTO.LaborSchedules;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.DTO.Drawer;
using System.IO;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Marks the interface as the WCF contract; without it none of the OperationContract members
    /// below would be exposed by a host.
    /// </summary>
    [ServiceContract]
    public interface IConfigurationService
    {            
        /// <summary>
        /// With WrappedRequest the body is a JSON object such as {"deviceId":"&lt;guid&gt;"}; the
        /// list comes back as a plain JSON array because only the request is wrapped, not the
        /// response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<Setting> GetServerSystemSettings(Guid deviceId);

        /// <summary>
        /// The order of the attributes has no effect; WebInvoke before or after OperationContract
        /// declares the same operation.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<SystemFileInfo> GetServerSystemFiles(Guid deviceId);

        /// <summary>
        /// The blank line between the attributes and the signature is harmless, so both attributes
        /// still apply. The JSON body must use the member names device and databaseFileName, not
        /// deviceId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]

        bool ChangeConfigDatabase(Guid device, string databaseFileName);

        /// <summary>
        /// Takes the same SystemFileInfo type that GetServerSystemFiles returns, plus a
        /// notificationPayloadId; the device parameter is again named device, so that is the
        /// wrapped body key.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool ChangeDatabase(Guid device, SystemFileInfo info, Guid notificationPayloadId);

        /// <summary>
        /// Takes no device id, so the call is not tied to a calling device; the address is a plain
        /// string and the contract enforces no format on it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        void UpdateBackupServerInformation(string ipAddress);

        /// <summary>
        /// Has no parameters, so nothing in the request selects the result; the Guid is written as
        /// a JSON string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Guid GetSiteAccountId();

        /// <summary>
        /// Same shape as GetSiteAccountId: no input and a single Guid returned as a JSON string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Guid GetServerSiteId();

        /// <summary>
        /// DateTime results from these JSON operations use the WCF JSON serializer's \/Date(...)\/
        /// form, so clients must parse that form and not ISO 8601 text.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetServerLocalTime(Guid deviceId);

        /// <summary>
        /// The caller supplies an instant and the server returns the business date for it, so where
        /// a business day begins is decided on the server side.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetServerBusinessDate(DateTime dateTime);

        /// <summary>
        /// Takes the same kind of input as GetServerBusinessDate but returns a full DateTime
        /// instead of a date.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetServerBusinessStartDateTime(DateTime dateTime);


        /// <summary>
        /// An unknown or unregistered device is reported as a typed RenrotecInvalidDeviceException
        /// fault, not as false. Callers should handle both the fault and a false return.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        bool Ping(Guid deviceId);

        /// <summary>
        /// CachingStatusType is an enum, which the default WCF JSON serializer writes as its
        /// underlying number and not as its name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        CachingStatusType CacheState();

        /// <summary>
        /// A device id the server does not recognise surfaces as the RenrotecInvalidDeviceException
        /// fault declared here.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Device GetConfiguration(Guid deviceId);




        /// <summary>
        /// The C# overloads need distinct WCF operation names; this one keeps the default name
        /// RegisterDevice, while the Guid overload below is renamed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        RegistrationInfo RegisterDevice(string macAddress);

        /// <summary>
        /// Name makes the wire operation RegisterDeviceById, which is the name clients must call.
        /// Without it, two operations would share the name RegisterDevice and the contract would
        /// fail to load when the host opens.
        /// </summary>
        [OperationContract(Name = "RegisterDeviceById")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        RegistrationInfo RegisterDevice(Guid registrationId, DeviceDiagnostics diagnostics);

        /// <summary>
        /// Exposed as RegisterDeviceById2 with the same parameters as RegisterDeviceById. It
        /// declares no FaultContract, so unlike that operation its clients get no typed
        /// RenrotecInvalidDeviceException detail.
        /// </summary>
        [OperationContract(Name = "RegisterDeviceById2")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RegistrationInfo RegisterDevice2(Guid registrationId, DeviceDiagnostics diagnostics);

        /// <summary>
        /// Adds a deviceCode to the registration id and diagnostics; the wrapped JSON body carries
        /// three members: registrationId, deviceCode and diagnostics.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        RegistrationInfo RegisterNewDevice(Guid registrationId, string deviceCode, DeviceDiagnostics diagnostics);

        /// <summary>
        /// Setting Name to the method's own name changes nothing on the wire. The operation is
        /// void, so the POST returns no JSON result.
        /// </summary>
        [OperationContract(Name = "UpdatePaymentDeviceSN")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        void UpdatePaymentDeviceSN(Guid deviceId, string paymentDeviceSN);

        /// <summary>
        /// Declares the same invalid-device fault as the other device-keyed calls; being void, it
        /// reports success only by completing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        void RegisterPushId(Guid deviceId, string pushId);

        #region Menus
        /// <summary>
        /// Returns a List&lt;Area&gt; for the device in one call, whereas GetMenuForArea returns a
        /// single Area chosen by areaId.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        List<Area> GetMenusForAllAreas(Guid deviceId);

        /// <summary>
        /// Declares two faults. RenrotecCacheDataNotAvailableException covers a menu cache that
        /// cannot be served yet, and it is kept apart from the invalid-device fault so callers can
        /// retry instead of re-registering. The compressed payload is returned inside a JSON
        /// string.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecCacheDataNotAvailableException))]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        string GetMenuDataCompressedJson(Guid deviceId);

        /// <summary>
        /// The invalid-device fault concerns deviceId, while areaId selects which Area comes back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        Area GetMenuForArea(Guid deviceId, Guid areaId);

        /// <summary>
        /// Has no WebInvoke or WebGet attribute, so the POST, wrapped and JSON settings of its
        /// neighbours do not apply; on a web HTTP endpoint it follows that behavior's defaults. It
        /// also takes no device id.
        /// </summary>
        [OperationContract]
        Menu GetMenu(Guid menuId);
        /// <summary>
        /// Also has no web attribute, and takes no filter argument.
        /// </summary>
        [OperationContract]
        List<MenuItemCategory> GetAllMenuItemCategories();
        /// <summary>
        /// The parameter name is part of the message contract, so it stays menuitemcategoryId
        /// exactly as written, in lower case.
        /// </summary>
        [OperationContract]
        List<MenuItem> GetMenuItemsByMenuItemCategoryId(Guid menuitemcategoryId);
        /// <summary>
        /// Same attribute-less, argument-free shape as GetAllMenuItemCategories.
        /// </summary>
        [OperationContract]
        List<MenuItem> GetSystemGeneratedMenuItems();
        #endregion

        #region Configuration Settings
        /// <summary>
        /// Differs from GetServerSystemSettings by taking a subsystem string instead of a device id
        /// and by carrying no web attribute; both return List&lt;Setting&gt;.
        /// </summary>
        [OperationContract]
        List<Setting> GetSystemSettings(string subsystem);
        /// <summary>
        /// Creates the MenuItem.
        /// </summary>
        /// <param name="menuitem">A Renrotec.DAL.MenuItem</param>
        /// <returns>A Renrotec.DAL.MenuItem if successful, null if error</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Renrotec.DAL.MenuItem CreateMenuItem(Renrotec.DAL.MenuItem menuitem);

        /// <summary>
        /// Creates the Menu
        /// </summary>
        /// <param name="menu">An object of class Menu</param>
        /// <returns>True: Menu Created, False otherwise</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidMenuException))]
        bool AddUpdateMenu(Menu menu);

        /// <summary>
        /// Returns the XML that describes the current <see cref="SessionManagement.SessionManager"/> construct
        /// </summary>
        /// <returns>XML for current <see cref="SessionManagement.SessionManager"/></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        string GetSessionManagerXml();
        #endregion

        #region Printer Section
        /// <summary>
        /// Retrieves a printer registered for a specified <paramref name="locationId"/>
        /// </summary>
        /// <param name="locationId">A valid ID that specifies a printer for that location</param>
        /// <returns><see cref="Printer"/> object</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Printer GetPrinterForLocation(Guid locationId);
        #endregion
        #region Definition Section
        /// <summary>
        /// Retrieves a specific <see cref="Location"/> registered for <paramref name="locationId"/>
        /// </summary>
        /// <param name="locationId">A valid ID that specifies a printer for that location</param>
        /// <returns><see cref="Location"/> object</returns>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Location GetDefinitionForLocationById(Guid deviceId, Guid locationId);
        /// <summary>
        /// Returns the same Area type as GetMenuForArea, selected by areaId, and like
        /// GetDefinitionForLocationById takes the device id first.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Area GetDefinitionForAreaById(Guid deviceId, Guid areaId);
        #endregion

        /// <summary>
        /// The byte array travels inside the JSON response as a serialized value and not as a raw
        /// binary body; GetMediaPackageStream below shows the Stream-based alternative.
        /// </summary>
        [WebInvoke(
            Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Byte[] GetBinaryForMediaById(Guid deviceId, Guid mediaItemId);

        /// <summary>
        /// Get the JSON data cache
        /// </summary>
        /// <remarks>
        /// Use to prime device caches
        /// </remarks>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecCacheDataNotAvailableException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        string GetLocationDataJson(Guid deviceId);


        /// <summary>
        /// The result is JSON already serialized into a string, and the response format is JSON
        /// too, so the client receives a JSON string holding JSON and must parse it a second time.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecCacheDataNotAvailableException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        string GetLocationLayoutsJson(Guid deviceId, Guid layoutId);

        /// <summary>
        /// Declares the same two faults as GetLocationDataJson but returns only a DateTime, so a
        /// device can compare it with the timestamp of its last copy before fetching the full
        /// string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecCacheDataNotAvailableException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        DateTime GetLocationDataJsonTimestamp(Guid deviceId);


        /// <summary>
        /// Takes the same parameters as UpdateLocationLayoutsMultiple; the two differ only by
        /// operation name, so the name a client calls decides which server method runs.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        bool UpdateLocationLayout(Guid deviceId, List<LocationLayout> layouts);
        /// <summary>
        ///  Updates Multiple location layouts in one call.
        /// </summary>
        /// <param name="layouts"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        bool UpdateLocationLayoutsMultiple(Guid deviceId, List<LocationLayout> layouts);

        /// <summary>
        /// Updates the given layouts.
        /// </summary>
        /// <returns>True if the layouts were updated</returns>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        bool UpdateLayouts(List<Layout> layouts);

        /// <summary>
        /// Retrieves the list of layout ID for the device.
        /// </summary>
        /// <returns>List of <see cref="Layout"/> objects</returns>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        List<Layout> GetLayouts(Guid deviceId);

        /// <summary>
        /// Void, so success is silent, and the only failure the contract declares is the
        /// invalid-device fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        void DeleteLayout(Guid deviceId, Guid layoutId);

        #region Program Section
        /// <summary>
        /// Retrieves a complete list of <see cref="Program"/> objects defined in the system.
        /// </summary>
        /// <returns>A list detailing available programs</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        IList<Program> GetProgramList(Guid deviceId);
        #endregion
        #region TimeClock
        /// <summary>
        /// Takes no device id, so no input selects the configuration per device.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        TimeClockConfiguration GetTimeClockConfiguration();

        /// <summary>
        /// Returns only the PunchRoundingType enum, written as its underlying number by the default
        /// JSON serializer.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        PunchRoundingType GetPunchRoundingType();
        #endregion
        #region Paid Ins Outs
        /// <summary>
        /// Gets the paid out reasons.
        /// </summary>
        /// <param name="withSystemGeneratedItems">if set to <c>true</c> [with system generated items].</param>
        /// <returns>A list of paidoutreasons, with or without generated values.</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<PaidOutReason> GetPaidOutReasons(Guid deviceId, bool withSystemGeneratedItems = false);
        #endregion
        /// <summary>
        ///     Returns the menu item Ids that are assigned to the specified program Id, since the menuitemcategory-to-program
        ///     relationship may not yet be defined.
        /// </summary>
        /// <param name="programId">The given program ID.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<Guid> GetMenuItemIdsByProgramId(Guid programId);

        #region Game / Music Section
        /// <summary>
        /// Obtains the MUSIC selection information from the Hardware Proxy
        /// </summary>
        /// <param name="proxyUrl">Uri of Game Proxy.</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Jukebox GetJukeboxConfiguration(Uri proxyUrl);
        #endregion

        #region Open/Closed Status

        // &RenrotecRequest=RP_GetGuestFacingState
        /// <summary>
        /// Get the current state of the facility guest facing state (Open/Closed)
        /// </summary>
        /// <returns>Guest facing state or overridden state.</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        OpenState GetGuestFacingState();

        // &RenrotecRequest=RP_PostGuestFacingStateOverride
        /// <summary>
        /// Set an override of the guest facing state (Open/Closed).
        /// </summary>
        /// <param name="newState">The new state.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        void SetGuestFacingStateOverride(OverrideState newState);


        #region Site Status
        // &RenrotecRequest=RP_GetSiteStatus
        /// <summary>
        /// Determines the status of the Managed system
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        SiteStatus GetSiteStatus();
        #endregion
        #endregion // Open/Closed Status

        #region Adjustments Section
        /// <summary>
        /// Adjustment reasons can be read three ways: by device here, by AdjustmentType, or one by
        /// id. Only this one takes a device id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<AdjustmentReason> GetAdjustmentReasons(Guid deviceId);

        /// <summary>
        /// AdjustmentType is an enum, so in the JSON body it is sent as its numeric value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<AdjustmentReason> GetAdjustmentReasonsByType(AdjustmentType adjustmentType);

        /// <summary>
        /// Returns a single AdjustmentReason, and the contract declares no fault for an id it does
        /// not know.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        AdjustmentReason GetAdjustmentReasonById(Guid adjustmentReasonId);
        #endregion

        #region Gratuity Section
        /// <summary>
        /// Parameterless, with no device id, so every caller gets the same list.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<Gratuity> GetGratuityDefinitions();
        #endregion

        #region Media

        #region Media Item
        /// <summary>
        /// Sends the MediaItem and its image bytes in one wrapped body with the members mediaItem
        /// and imageData; the bool is the only success signal, since no typed fault is declared.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMedia(MediaItem mediaItem, byte[] imageData);

        /// <summary>
        /// Deletes by id alone; the bool return is the only result the contract gives.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool DeleteMedia(Guid mediaItemId);

        /// <summary>
        /// Returns tag texts as plain strings, whereas GetMediaItemTags returns full MediaItemTag
        /// objects.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<string> GetAllMediaTags();

        /// <summary>
        /// The tagText string is the search input, and the results are MediaItemTag objects, not
        /// strings as in GetAllMediaTags.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItemTag> GetTagsContainingText(string tagText);

        /// <summary>
        /// Save takes the whole MediaItemTag, while the matching delete takes only its id; media
        /// types, display types and the media-link operations below follow the same pattern.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaItemTag(MediaItemTag mediaItemTag);

        /// <summary>
        /// Delete counterpart of SaveMediaItemTag, keyed by mediaItemTagId.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool DeleteMediaItemTag(Guid mediaItemTagId);

        /// <summary>
        /// Saves a whole MediaType object and reports the outcome as a bool.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaType(MediaType mediaType);

        /// <summary>
        /// Removes a media type by its id; the bool is the only outcome reported.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool DeleteMediaType(Guid mediaTypeId);

        /// <summary>
        /// Saves a whole MediaDisplayType object; it pairs with DeleteMediaDisplayType below.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaDisplayType(MediaDisplayType mediaDisplayType);

        /// <summary>
        /// Delete counterpart of SaveMediaDisplayType, keyed by mediaDisplayTypeId.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool DeleteMediaDisplayType(Guid mediaDisplayTypeId);

        /// <summary>
        /// Takes only the media id, unlike GetBinaryForMediaById, which also needs a device id.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        MediaItem GetMediaById(Guid mediaItemId);

        /// <summary>
        /// Has no filter, so the whole list comes back as one JSON array whose size grows with the
        /// library.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItem> GetAllMedia();

        /// <summary>
        /// Filters by the menu id instead of by media id or tag.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItem> GetMediaByMenuId(Guid menuId);

        /// <summary>
        /// Filters by menu item id; it parallels GetMediaByMenuId for individual items.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItem> GetMediaByMenuItemId(Guid menuItemId);

        /// <summary>
        /// Filters by component id, the same key that the component media links use.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItem> GetMediaByComponentId(Guid componentId);

        /// <summary>
        /// Filters by tag text instead of by a MediaItemTag id.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItem> GetMediaByTag(string tagText);

        /// <summary>
        /// Lists the media types, which SaveMediaType and DeleteMediaType maintain.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaType> GetMediaTypes();

        /// <summary>
        /// Lists the display types, which SaveMediaDisplayType and DeleteMediaDisplayType maintain.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaDisplayType> GetMediaDisplayTypes();

        /// <summary>
        /// Returns full tag objects, in contrast to the plain strings of GetAllMediaTags.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<MediaItemTag> GetMediaItemTags();
        #endregion

        #region Component Media
        /// <summary>
        /// Link objects such as ComponentMediaItem are saved whole and removed by their own id, not
        /// by the id of the media or the component.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaToComponent(ComponentMediaItem componentMediaItem);

        /// <summary>
        /// The Guid is the id of the link record, named componentMediaItemId, not the id of a media
        /// item or a component.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool RemoveMediaFromComponent(Guid componentMediaItemId);
        #endregion
        #region Component Category Media

        /// <summary>
        /// The parameter name starts with a capital letter, ComponentCategoryMediaItem, and the
        /// wrapped JSON body must use that exact casing.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaToComponentCategory(ComponentCategoryMediaItem ComponentCategoryMediaItem);

        /// <summary>
        /// The parameter ComponentCategoryMediaId also starts with a capital letter, so the JSON
        /// member name must match that casing.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool RemoveMediaFromComponentCategory(Guid ComponentCategoryMediaId);

        #endregion
        #region Menu Media
        /// <summary>
        /// Saves a MenuMediaItem link; RemoveMediaFromMenu below removes it by its id.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool SaveMediaToMenu(MenuMediaItem menuMedia);
        /// <summary>
        /// Takes the link id menuMediaId, not the menu id or the media id.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool RemoveMediaFromMenu(Guid menuMediaId);
        #endregion
        #region MenuItem Media
        /// <summary>
        /// Saves a MenuItemMediaItem link with the same save-whole, remove-by-id pattern.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SaveMediaToMenuItem(MenuItemMediaItem menuItemMediaItem);

        /// <summary>
        /// Removes a menu item media link by menuItemMediaId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool RemoveMediaFromMenuItem(Guid menuItemMediaId);
        #endregion
        #region MenuItemCategory Media

        /// <summary>
        /// Saves a MenuItemCategoryMediaItem link; removal below is by the link id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SaveMediaToMenuItemCategory(MenuItemCategoryMediaItem menuItemCategoryMediaItem);

        /// <summary>
        /// Removes a category media link by menuItemCategoryMediaId.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool RemoveMediaFromMenuItemCategory(Guid menuItemCategoryMediaId);
        #endregion

        #region Media Package

        /// <summary>
        /// Returns the package as a string inside a JSON response, while the two WebGet operations
        /// below return package data as bytes or as a Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        string GetMediaPackage(Guid deviceId);

        // If used in an applcation/octet-stream Content-Type, then Method attribute should be Get
        [OperationContract]
        [WebGet]
        byte[] GetMediaPackageBytes(Guid deviceId);

        // If used in an applcation/octet-stream Content-Type, then Method attribute should be Get
        [OperationContract]
        [WebGet]
        Stream GetMediaPackageStream(Guid deviceId);


        /// <summary>
        /// Takes no device id, unlike the package getters, so one timestamp answers every caller
        /// and can be compared before a package is downloaded.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetMediaPackageTimeStamp();
        #endregion

        #endregion

        #region Caching
        /// <summary>
        /// The CacheMemberType enum chooses the member to refresh and arrives as its numeric value
        /// in JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool RefreshCacheMember(CacheMemberType cacheItem);

        /// <summary>
        /// Data Cache readiness method checks cache "safe" status,
        /// and if the menu caches are not safe, update/build cache
        /// </summary>
        /// <returns>true if cache was rebuilt, false otherwise</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool IsDataCacheReady();

        /// <summary>
        /// Gets the last time the menu data cache was updated.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetMenuDataCacheTimestamp();

        /// <summary>
        /// IsOneWay = false is WCF's default, so this call waits for its bool reply, unlike the
        /// one-way SetLaborScheduleCache, which returns nothing to the caller.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SetMenuCache(string requestKeyValue, string data);

        /// <summary>
        /// Gets the last time the labor schedule data cache was updated.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetLaborScheduleDataCacheTimestamp();

        /// <summary>
        /// Set the Json labor scheudle data cache
        /// </summary>
        /// <param name="data">
        /// Transport-only protocol for thid-party devices.
        /// Emenu devices are strongly encouraged to implement other methods.
        /// All scheduled data will be passed, regardless of location
        /// </param>
        /// <returns></returns>

        [OperationContract(IsOneWay = true)]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        void SetLaborScheduleCache(string requestKeyValue, string data);

        /// <summary>
        /// Gets the last time the Online Ordering JSON data cache was updated
        /// </summary>
        /// <returns><see cref="DateTime"/></returns> 
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        DateTime GetCALSAVOJsonDataCacheTimestamp();

        /// <summary>
        /// Saves the Online Ordering Json data cache
        /// </summary>
        /// <param name="requestKeyValue">Unit name as defined on eAdmin</param>
        /// <returns>bool</returns> 
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SetCALSAVOJsonCache(string requestKeyValue, string data);

        /// <summary>
        /// Saves the Json user data cache
        /// </summary>
        /// <param name="data">
        ///  Json user data cache from E-Cart
        /// </param>
        /// <returns>bool</returns> 
        [OperationContract(IsOneWay = false)]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SetCALSAVOJsonUserCache(string requestKeyValue, string data);


        /// <summary>
        /// Takes three id lists (menuItems, components, servingOptions) plus hideUnavailableInUI,
        /// and returns a DateTime; it forms a set with GetPublishedUnavailableItemsTimestamp and
        /// GetPublishedUnavailableItems.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime PublishUnavailableItems(Guid deviceId, Guid userId, List<Guid> menuItems, List<Guid> components, List<Guid> servingOptions, bool hideUnavailableInUI);

        /// <summary>
        /// Takes no device id, so any client can poll it cheaply; only the full fetch below needs a
        /// device id.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime GetPublishedUnavailableItemsTimestamp();

        /// <summary>
        /// Full fetch of the unavailable items for a device, to be used with the timestamp above.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        UnavailableItems GetPublishedUnavailableItems(Guid deviceId);

        /// <summary>
        /// The parameter order differs from PublishUnavailableItems, with hideUnavailableInUI
        /// placed before the StockLevel lists, so C# callers must not copy that call's argument
        /// order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        DateTime PublishStockLevels(Guid deviceId, Guid userId, bool hideUnavailableInUI, List<StockLevel> menuItems, List<StockLevel> components);

        /// <summary>
        /// Parameterless timestamp for the stock levels published by PublishStockLevels.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime GetPublishedStockLevelsTimestamp();

        /// <summary>
        /// Full fetch of the published stock levels, keyed by deviceId.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        StockLevels GetPublishedStockLevels(Guid deviceId);


        /// <summary>
        /// Has the same publish shape as the calls above: deviceId, userId and the payload, with a
        /// DateTime returned that goes with GetPublishedTeamsTimestamp.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime UpdateTeamsCache(Guid deviceId, Guid userId, Teams teams);

        /// <summary>
        /// Parameterless timestamp for the teams data written by UpdateTeamsCache.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        DateTime GetPublishedTeamsTimestamp();

        /// <summary>
        /// Full fetch of the teams data; unlike the timestamp it needs a deviceId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        Teams GetPublishedTeams(Guid deviceId);

        /// <summary>
        /// Unlike the teams and drawer updates, it takes no deviceId or userId, only the payload;
        /// the lower-case laborschedules is the JSON member name the body must use.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime UpdateLaborSchedulesCache(LaborSchedules laborschedules);

        /// <summary>
        /// Parameterless timestamp for the labor schedules written by UpdateLaborSchedulesCache.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime GetPublishedLaborSchedulesTimestamp();

        /// <summary>
        /// Unlike GetPublishedTeams, this full fetch takes no device id at all.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        LaborSchedules GetPublishedLaborSchedules();



        /// <summary>
        /// The parameter is named "CALSAVOJson", which is the JSON member name the body must use.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime UpdateCALSAVOJsonCache(CALSAVO CALSAVOJson);

        /// <summary>
        /// Poll this before fetching the published CALSAVO data.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime GetPublishedCALSAVOJsonTimestamp();

        /// <summary>
        /// The default WCF JSON serializer writes a Dictionary as an array of Key/Value objects,
        /// for example [{"Key":"&lt;area guid&gt;","Value":["&lt;location guid&gt;"]}], not as a
        /// JSON object with the area ids as property names.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        Dictionary<Guid, List<Guid>> GetLocationIdsByAreaId();

        #region Drawer Assignment Cache
        /// <summary>
        /// Follows the teams publish shape with deviceId, userId and the DrawerAssignments payload,
        /// and returns a DateTime.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime UpdateDrawerAssignmentsCache(Guid deviceId, Guid userId, DrawerAssignments drawerAssignments);

        /// <summary>
        /// Parameterless timestamp for the drawer assignments, for polling before a full fetch.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DateTime GetPublishedDrawerAssignmentsTimestamp();

        /// <summary>
        /// Full fetch of the drawer assignments, keyed by deviceId.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DrawerAssignments GetPublishedDrawerAssignments(Guid deviceId);
        #endregion
        #endregion

        #region Dispatch

        /// <summary>
        /// Takes a user id rather than a device id and returns the token as a JSON string.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        string GetDispatchToken(Guid userId);

        #endregion

        #region Updates
        /// <summary>
        /// Returns only a yes or no answer; GetPendingUpdates returns the actual list for the same
        /// device.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool HasPendingUpdates(Guid deviceId);

        /// <summary>
        /// Returns the pending Update objects for one device.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<Update> GetPendingUpdates(Guid deviceId);

        /// <summary>
        /// endDate is a nullable DateTime, so its JSON member may be null, while startDate must
        /// always carry a value.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<Update> GetUpdatesByDateRange(Guid deviceId, DateTime startDate, DateTime? endDate);

        /// <summary>
        /// Acts on a chosen subset of updates by their ids, whereas HandleUpdateReceivedEvent below
        /// takes full Update objects.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool ProcessSelectedUpdates(Guid deviceId, List<Guid> updateIds);

        /// <summary>
        /// Void, so the device gets nothing back beyond the completed HTTP exchange.
        /// </summary>
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void HandleUpdateReceivedEvent(Guid deviceId, List<Update> updates);

        #endregion
        // For ON/OFF logging on RemoteWebservice - MELVAVEL-Windowsphone.
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.WrappedRequest,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void ToggleWCFMethodLogging(bool toggleEnabled);

    }   
}
