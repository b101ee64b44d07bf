namespace Renrotec.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Text;
    using System.Threading.Tasks;
    using Renrotec.CacheManagement;
    using Renrotec.CacheManagement.DTO;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common;
    using Renrotec.Common.Events;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Exceptions.Resources;
    using Renrotec.Common.Messages;
    using Renrotec.Common.Topic;
    using Renrotec.Common.Utilities;
    using Renrotec.Common.Utils;
    using Renrotec.ConfigurationManagement;
    using CyvoFen.Device.Messages;
    using Renrotec.DAL;
    using Renrotec.DAL.Commons.Enumerators;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.Connection;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Drawer;
    using Renrotec.DAL.DTO.LaborSchedules;
    using Renrotec.DAL.DTO.MediaLibrary;
    using Renrotec.DAL.DTO.MenuItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.DTO.Sites;
    using Renrotec.DAL.DTO.Teams;
    using Renrotec.DAL.DTO.TimeClock;
    using Renrotec.DAL.DTO.UnavailableItems;
    using Renrotec.DAL.EntityFramework;
    using Renrotec.DAL.EntityFramework.LocalDatabase;
    using Renrotec.ServiceAgent.TorveTec;
    using static Renrotec.ServiceAgent.TorveTec.ClientProxy;
    using Renrotec.SessionManagement;
    using Renrotec.SocketManagement;
    using Renrotec.TableManagement;
    using Renrotec.TeamManagement;
    using Renrotec.TimeClockManagement;
    using Renrotec.WebServices.Data;
    using Renrotec.WebServices.Performance;
    using Renrotec.WebServices.WCF;
    using log4net;
    using Newtonsoft.Json;
    using StackExchange.Redis;
    using Area = Renrotec.DAL.DTO.Configuration.Area;
    using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
    using Layout = Renrotec.DAL.DTO.Configuration.Layout;
    using Location = Renrotec.DAL.DTO.Configuration.Location;
    using LocationLayout = Renrotec.DAL.DTO.Configuration.LocationLayout;
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
    using ApplicationConfiguration = Renrotec.DAL.DTO.Configuration.ApplicationConfiguration;
    using ComponentCategoryMediaItem = Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem;
    using ComponentMediaItem = Renrotec.DAL.DTO.MediaLibrary.ComponentMediaItem;
    using Device = Renrotec.DAL.DTO.Configuration.Device;
    using MediaDisplayType = Renrotec.DAL.DTO.MediaLibrary.MediaDisplayType;
    using MediaItem = Renrotec.DAL.DTO.MediaLibrary.MediaItem;
    using MediaItemTag = Renrotec.DAL.DTO.MediaLibrary.MediaItemTag;
    using MediaType = Renrotec.DAL.DTO.MediaLibrary.MediaType;
    using Menu = Renrotec.DAL.DTO.MenuItems.Menu;
    using MenuItemCategory = Renrotec.DAL.DTO.MenuItems.MenuItemCategory;
    using MenuItemCategoryMediaItem = Renrotec.DAL.DTO.MediaLibrary.MenuItemCategoryMediaItem;
    using MenuItemMediaItem = Renrotec.DAL.DTO.MediaLibrary.MenuItemMediaItem;
    using MenuMediaItem = Renrotec.DAL.DTO.MediaLibrary.MenuMediaItem;
    using PaidOutReason = Renrotec.DAL.DTO.Payments.PaidOutReason;
    using Printer = Renrotec.DAL.DTO.Configuration.Printer;
    using Program = Renrotec.DAL.DTO.Configuration.Program;
    using Site = Renrotec.DAL.DTO.Sites.Site;
    using StaffFacingSiteSetting = Renrotec.DAL.DTO.Sites.StaffFacingSiteSetting;
    using LayoutSiteSetting = Renrotec.DAL.DTO.Sites.LayoutSiteSetting;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    [PerformanceCounters("Renrotec.WebServices.ConfigurationService", "RENROTEC Configuration web service API")]
    [LogUnhandledExceptions]
    [SaveOperationContextInSynchronizationContext]
    public class ConfigurationService : IConfigurationService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ILocationService _locationService;
        private readonly ICacheManager _cacheManager;
        private readonly ITimeClockFactory _timeClockFactory;
        private readonly ISessionManager _sessionManager;
        private readonly ITableManager _tableManager;
        private readonly ConfigurationManager _configurationManager;
        private readonly IDatabase _redis;
        private readonly OrderEntryConfiguration _configuration;
        private readonly ISocketManager _socketManager;
        private readonly ITeamManager _teamManager;

        public ConfigurationService(
            ILocationService locationService,
            ICacheManager cacheManager,
            ITimeClockFactory timeClockFactory,
            ISessionManager sessionManager,
            ITableManager tableManager,
            ConfigurationManager configurationManager,
            IDatabase redis,
            OrderEntryConfiguration configuration,
            ISocketManager socketManager,
            ITeamManager teamManager)
        {
            _locationService = locationService;
            _cacheManager = cacheManager;
            _timeClockFactory = timeClockFactory;
            _sessionManager = sessionManager;
            _tableManager = tableManager;
            _configurationManager = configurationManager;
            _redis = redis;
            _configuration = configuration;
            _socketManager = socketManager;
            _teamManager = teamManager;
        }

        #region Synchrnous Methods

        /// <summary>
        /// Returns a list of Menu areas with all subitems that apply to the site the current service instance is installed on.
        /// </summary>
        /// <returns>returns a list of Areas with all their subitems.</returns>
        private List<Area> GetMenusForAllAreasInternal()
        {
            var retVal = new List<Area>();
            try
            {
                retVal.AddRange(_configurationManager.GetMenusForAllAreas());
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
            }

            return retVal;
        }

        public IList<Program> GetProgramList(Guid deviceId)
        {
            try
            {
                return _cacheManager.Programs;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public bool ChangeConfigDatabase(Guid deviceId, string databaseFileName)
        {
            Log.InfoFormat("Changing Configuration Database:  {0}", databaseFileName);
            return _configurationManager.ChangeConfigurationDatabase(databaseFileName, Guid.Empty);
        }

        public bool ChangeDatabase(Guid device, SystemFileInfo info, Guid notificationPayloadId)
        {
            const PayloadStatus ERROR_DEFAULT = PayloadStatus.Error;
            Log.InfoFormat("Changing Database:  {0} - {1}", info.Type, info.FileName);
            var returnValue = false;
            if (notificationPayloadId != Guid.Empty)
            {
                UpdateNotificationPayloadStatus(notificationPayloadId, ERROR_DEFAULT);
            }

            switch (info.Type)
            {
                case FileType.ConfigDatabase:
                    returnValue = _configurationManager.ChangeConfigurationDatabase(info.FileName, notificationPayloadId);
                    break;

                case FileType.SiteDatabase:
                    throw new NotSupportedException(info.Type.ToString());
            }

            return returnValue;
        }

        public void UpdateBackupServerInformation(string ipAddress)
        {
            try
            {
                var address = IPAddress.Parse(ipAddress);

                _cacheManager.BackupServer = new BackupServer
                {
                    IPAddress = ipAddress,
                    Port = 8081,
                    Socket = 4444
                };
                Log.DebugFormat("Backup server IP address set to {0}", ipAddress);
            }
            catch (Exception ex)
            {
                Log.Error("Invalid IP Address specified for backup", ex);
                throw;
            }
        }

        public void ToggleWCFMethodLogging(bool toggleEnabled)
        {
            Log.DebugFormat("WCFMethodLoggingEnabled = {0}", toggleEnabled);
            try
            {
                ApplicationSettings.WCFMethodLoggingEnabled = toggleEnabled;
            }
            catch (Exception ex)
            {
                Log.Error("Cannot toggle WCFMethodLoggingEnabled setting", ex);
            }
        }

        public Guid GetServerSiteId()
        {
            return ApplicationSettings.SiteServerId;
        }

        public Guid GetSiteAccountId()
        {
            try
            {
                return DataServiceSettings.AccountId;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw new FaultException(e.Message);
            }
        }

        public DateTime GetServerLocalTime(Guid deviceId)
        {
            return DateTime.Now.ToLocalTime();
        }

        public DateTime GetServerBusinessDate(DateTime dateTime)
        {
            return ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
        }

        public DateTime GetServerBusinessStartDateTime(DateTime dateTime)
        {
            return ApplicationSettings.GetCurrentBusinessDateStartTime().ToDateTimeLocal();
        }

        public List<PaidOutReason> GetPaidOutReasons(Guid deviceId, bool withSystemGeneratedItems = false)
        {
            var retVal = new List<PaidOutReason>();
            try
            {
                if (withSystemGeneratedItems)
                {
                    retVal = CacheManager.Instance.CALSAVOJson.CacheData.PaidOutReasons.GetAllItems2();
                }
                else
                {
                    Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
                    retVal = CacheManager.Instance.CALSAVOJson.CacheData.PaidOutReasons.GetAllNonSystemGeneratedItems();
                }
            }
            catch (System.Data.DataException de)
            {
                if (de.InnerException.Message == "The specified table does not exist. [ PaidOutReasons ]")
                    Log.WarnFormat("{0}. Deploy from MELVAVEL to retreive Paid Out Reasons.", de.InnerException.Message);
                else
                    Log.DebugFormat("GetPaidOutReasons failed. System.Data.DataException {0}", de);
            }
            catch (Exception ex)
            {
                Log.DebugFormat("GetPaidOutReasons failed. General Exception {0}", ex);
            }
            return retVal;
        }

        public List<Guid> GetMenuItemIdsByProgramId(Guid programId)
        {
            var dal = new MenuItemDal();
            return dal.GetMenuItemIdsByProgramId(programId);
        }

        /// <summary>
        /// Gets a list of RENROTEC Server system settings. Installation Path, database connections, etc.
        /// </summary>
        public List<Setting> GetServerSystemSettings(Guid deviceId)
        {
            var settings = new List<Setting>();

            settings.Add(new Setting { Name = "ServerBusinessDate", Value = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().ToString(CultureInfo.InvariantCulture), Type = SettingValueType.Utc });
            settings.Add(new Setting { Name = "ServerLocalTime", Value = DateTime.Now.ToString(CultureInfo.InvariantCulture), Type = SettingValueType.Utc });
            settings.Add(new Setting { Name = "SiteId", Value = ApplicationSettings.SiteServerId.ToString(), Type = SettingValueType.Guid });

            var accountId = Guid.Empty;
            try
            {
                accountId = DataServiceSettings.AccountId;
            }
            catch (Exception ex)
            {
                Log.WarnFormat("No account Id present. Potentially new install. {0}", ex);
            }

            settings.Add(new Setting { Name = "AccountId", Value = accountId.ToString(), Type = SettingValueType.Guid });
            settings.Add(new Setting { Name = "DatabaseDirectory", Value = ApplicationSettings.DatabaseDirectory, Type = SettingValueType.String });
            settings.Add(new Setting { Name = "DatabaseConnection", Value = ConfigurationDatabaseParameters.Instance.ConnectionString, Type = SettingValueType.String });
            settings.Add(new Setting { Name = "MediaLibraryDirectory", Value = _cacheManager.MediaLibraryRootDirectory, Type = SettingValueType.String });
            settings.Add(new Setting { Name = "DataCacheDirectory", Value = ApplicationSettings.DataCacheDirectory, Type = SettingValueType.String });
            settings.Add(new Setting { Name = "ServerVersion", Value = Assembly.GetExecutingAssembly().GetName().Version.ToString(), Type = SettingValueType.String });
            settings.Add(new Setting { Name = "ConfigurationDatabasePath", Value = ApplicationSettings.ConfigurationDatabasePath, Type = SettingValueType.String });

            return settings;
        }

        public List<SystemFileInfo> GetServerSystemFiles(Guid deviceId)
        {
            return ConfigurationManager.GetSystemFiles();
        }

        public bool Ping(Guid deviceId)
        {
            return _configurationManager.LogHeartBeat(deviceId);
        }

        public CachingStatusType CacheState()
        {
            return _cacheManager.CurrentState;
        }

        public Device GetConfiguration(Guid deviceId)
        {
            Log.DebugFormat("GetConfiguration Started for DeviceId: {0}", deviceId);

            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            Device device = null;
            try
            {
                device = _configurationManager.GetDeviceConfigurationByDeviceId(deviceId);

                if (device.ApplicationConfiguration != null)
                {
                    device.ApplicationConfiguration.TimeClockEnabled = TimeClockIsEnabled();
                }

                Site site = ApplicationSettings.ServerSite;
                if (site != null && site.DefaultTaxRate.HasValue && device.ApplicationConfiguration != null)
                {
                    device.ApplicationConfiguration.DefaultTaxRate = site.DefaultTaxRate.GetValueOrDefault();
                    device.ApplicationConfiguration.ServerSiteId = site.SiteId;
                    device.ApplicationConfiguration.ServerSiteName = site.Name;
                }

                if (site != null && device.ApplicationConfiguration != null)
                {
                    StaffFacingSiteSetting sfs = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(site.SiteId);
                    LayoutSiteSetting ss = LayoutSiteSettings.Instance.GetLayoutSiteSettingBySiteId(site.SiteId);

                    device.ApplicationConfiguration.ServerVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    device.ApplicationConfiguration.StaffCardRegex = ClientAppConfigurationSettings.StaffCardRegEx;
                    device.ApplicationConfiguration.IsGuestUIEnabled = ClientAppConfigurationSettings.IsGuestUIEnabled;
                    device.ApplicationConfiguration.IsTableManagementEnabled = ServerSystemSetting.IsTableManagementSystemEnabled;
                    device.ApplicationConfiguration.CustomerPaymentSignature = (int)ServerSystemSetting.CustomerPaymentSignatureType;
                    device.ApplicationConfiguration.IsTippingEnabled = ServerSystemSetting.IsTippingEnabled;
                    device.ApplicationConfiguration.RequireDeclaredTips = ServerSystemSetting.RequireDeclaredTips;
                    device.ApplicationConfiguration.SuggestedGratuityPercentages = ServerSystemSetting.SuggestedGratuityPercentages;
                    device.ApplicationConfiguration.SuggestedGratuity = ServerSystemSetting.SuggestedGratuity;
                    device.ApplicationConfiguration.CashPaymentAllowedInKioskOperationMode = ServerSystemSetting.CashPaymentAllowedInKioskOperationMode;
                    device.ApplicationConfiguration.PreOrderEnabled = ServerSystemSetting.PreOrderEnabled;
                    device.ApplicationConfiguration.IsGuestMembershipEnabled = ServerSystemSetting.IsGuestMembershipEnabled;
                    device.ApplicationConfiguration.IsConvenienceCenterEnabled = ServerSystemSetting.IsConvenienceCenterEnabled;
                    device.ApplicationConfiguration.EnableVideoOnTheFly = ServerSystemSetting.EnableVideoOnTheFly;
                    device.ApplicationConfiguration.DisplayChecksInExpandedFormat = ServerSystemSetting.DisplayChecksInExpandedFormat;
                    device.ApplicationConfiguration.PrintChecksInExpandedFormat = ServerSystemSetting.PrintChecksInExpandedFormat;
                    device.ApplicationConfiguration.IsWebBrowsingEnabled = ServerSystemSetting.IsWebBrowsingEnabled;
                    device.ApplicationConfiguration.DefaultUrl = ServerSystemSetting.DefaultUrl;
                    device.ApplicationConfiguration.GratuitySelectedByDefault = ServerSystemSetting.GratuitySelectedByDefault;
                    device.ApplicationConfiguration.Taxes = TaxSettings.Instance.GetAllTaxes();
                    device.ApplicationConfiguration.LaborCategories = _cacheManager.LaborCategories;
                    device.ApplicationConfiguration.AllowManualOpenClose = ServerSystemSetting.IsAllowManualOpenCloseEnabled;
                    device.ApplicationConfiguration.PmsCardRegEx = PaymentSettings.GetPaymentSetting<string>("PMSCardRegEx");
                    device.ApplicationConfiguration.EnableEmailReceipt = ServerSystemSetting.EnableEmailReceipt;
                    device.ApplicationConfiguration.GroupAdjustmentsByType = ServerSystemSetting.GroupAdjustmentsByType;
                    device.ApplicationConfiguration.EnableSeatNumber = site.EnableSeatNumber;
                    device.ApplicationConfiguration.DisplayPaymentListingOnDSR = ServerSystemSetting.DisplayPaymentListingOnDSR;
                    device.ApplicationConfiguration.PrintPaymentListingOnDSR = ServerSystemSetting.PrintPaymentListingOnDSR;
                    device.ApplicationConfiguration.ResetTotalsOnFinalizeCashout = ServerSystemSetting.ResetTotalsOnFinalizeCashout;
                    device.ApplicationConfiguration.IsMultipleLanguagesEnabled = ServerSystemSetting.IsMultipleLanguagesEnabled;
                    device.ApplicationConfiguration.DefaultLanguageId = ServerSystemSetting.DefaultLanguageId;
                    device.ApplicationConfiguration.BreakConfiguration = _cacheManager.BreakSettings.BreakConfiguration;
                    device.ApplicationConfiguration.IsPaymentNotAllowed = ServerSystemSetting.IsPaymentNotAllowed;
                    device.ApplicationConfiguration.OneWeekPayPeriod = site.OneWeekPayPeriod;
                    device.ApplicationConfiguration.LayoutMediaItems = LayoutMediaSettings.Instance.GetAllLayoutMediaItems();
                    device.ApplicationConfiguration.DefaultToLocationKeypad = LayoutSiteSettings.Instance.GetLayoutSiteSettingBySiteId(site.SiteId).DefaultToLocationKeypad;
                    device.ApplicationConfiguration.AdvanceOrderRequiredCustomerAccount = this._cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings.SingleOrDefault().AdvanceOrderRequiredCustomerAccount;
                    device.ApplicationConfiguration.IsSignatureRequired = ServerSystemSetting.IsSignatureRequired;
                    device.ApplicationConfiguration.SignatureType = (int)ServerSystemSetting.SignatureType;
                    device.ApplicationConfiguration.DisplayAllChecksFromLocationMap = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(site.SiteId).DisplayAllChecksFromLocationMap;
                    device.ApplicationConfiguration.IsIDScanNetVeriScanEnabled = ServerSystemSetting.IsIDScanNetVeriScanEnabled;
                    device.ApplicationConfiguration.AllowPhoneEntryOfMemberAccountOnDevice = sfs.AllowPhoneEntryOfMemberAccountOnDevice;
                    device.ApplicationConfiguration.StartOfBusinessTime = site.StartOfBusinessTime;
                    device.ApplicationConfiguration.BclTimeZoneId = site.BclTimeZoneId;
                    device.ApplicationConfiguration.IsAllowMenuItemCoursing = sfs.IsAllowMenuItemCoursing;
                    device.ApplicationConfiguration.AllowCheckMemo = sfs.AllowCheckMemo;
                    device.ApplicationConfiguration.AllowItemMemo = sfs.AllowItemMemo;
                    device.ApplicationConfiguration.KioskPrompt = ServerSystemSetting.KioskPrompt;
                    device.ApplicationConfiguration.AllowGuestIdentifier = sfs.AllowGuestIdentifier;
                    device.ApplicationConfiguration.EnableScanCodeWorkflow = ClientAppConfigurationSettings.EnableScanCodeWorkflow;
                    device.ApplicationConfiguration.CouponParsingEngine = ClientAppConfigurationSettings.CouponParsingEngine;
                    device.ApplicationConfiguration.DisplayQRCodeOnGuestPayment = ServerSystemSetting.DisplayQRCodeOnGuestPayment;
                    device.ApplicationConfiguration.IsKioskPromptPhoneNumber = ServerSystemSetting.IsKioskPromptPhoneNumber;
                    device.ApplicationConfiguration.RequireStaffToAcknowledgeAdjustments = ServerSystemSetting.RequireStaffToAcknowledgeAdjustments;
                    device.ApplicationConfiguration.ReportsExcludeUnacknowledgedAdjustments = ServerSystemSetting.ReportsExcludeUnacknowledgedAdjustments;
                    device.ApplicationConfiguration.TimeRecordDecimalPlaces = ServerSystemSetting.TimeRecordDecimalPlaces;
                    device.ApplicationConfiguration.IsDispatchDashboardEnabled = site.IsDispatchDashboardEnabled;
                    device.ApplicationConfiguration.DispatchDashboardUrl = ServerSystemSetting.DispatchDashboardUrl;
                    device.ApplicationConfiguration.TruCommerceUrl = ServerSystemSetting.TruCommerceUri;
                    device.ApplicationConfiguration.BanksDropsDrawerCashWarningLimit = sfs.BanksDropsDrawerCashWarningLimit;
                    device.ApplicationConfiguration.BanksDropsDrawerMaxCashLimit = sfs.BanksDropsDrawerMaxCashLimit;
                    device.ApplicationConfiguration.AllowTextToJoin = sfs.AllowTextToJoin;
                    device.ApplicationConfiguration.TextToJoinURL = sfs.TextToJoinURL ?? "";
                    device.ApplicationConfiguration.TextToJoinMessage = sfs.TextToJoinMessage ?? "";
                    device.ApplicationConfiguration.AllowPhoneNumEntryInMemberAccount = sfs.AllowPhoneNumEntryInMemberAccount;
                    device.ApplicationConfiguration.AllowEmailEntryLookupInMemberAccount = sfs.AllowEmailEntryLookupInMemberAccount;

                    try
                    {
                        device.ApplicationConfiguration.AllowCustomerDetailsMasking = this._cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings.SingleOrDefault().AllowCustomerDetailsMasking;
                    }
                    catch (Exception ex)
                    {
                        // this value will be null if no data is in the CALSAVOJson object
                        // We need to return a default of false if this doesn't have a value.
                        Log.Error(ex);
                        Log.Debug("Setting AllowCustomerDetailsMasking = false, setting cannot be read.");
                        device.ApplicationConfiguration.AllowCustomerDetailsMasking = false;
                    }

                    try
                    {
                        device.ApplicationConfiguration.ShowNonActiveMenuItemInMenuManager = this._cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings.SingleOrDefault().ShowNonActiveMenuItemInMenuManager;
                    }
                    catch (Exception ex)
                    {
                        // this value will be null if no data is in the CALSAVOJson object
                        // We need to return a default of false if this doesn't have a value.
                        Log.Error(ex);
                        Log.Debug("Setting ShowNonActiveMenuItemInMenuManager = false, setting cannot be read.");
                        device.ApplicationConfiguration.ShowNonActiveMenuItemInMenuManager = false;
                    }

                    this.PopulateGiftCardSettings(device.ApplicationConfiguration);
                }

                device.AutoLogOffConfiguration = _configurationManager.GetAutoLogOffConfiguration();
                device.JukeboxConfiguration = _configurationManager.GetJukeboxConfiguration();
                device.BackupServer = _cacheManager.BackupServer;
                device.TaxCalcVersion = 2;
                device.ApiVersion = RenrotecServices.API_VERSION;
                device.CustomerDisplayDeviceIds = _configurationManager.GetCustomerDisplayDeviceIds(deviceId);

                Log.DebugFormat("API_VERSION = {0}", device.ApiVersion);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            Log.DebugFormat("GetConfiguration Finished for DeviceId: {0}", deviceId);

            return device;
        }

        private void PopulateGiftCardSettings(ApplicationConfiguration config)
        {
            var giftCardRegexes = _configuration.SystemSettings.Payment.CardProcessors
                .Where(cp => cp.SupportedCardTypes.HasFlag(SupportedCardType.PhantomBrandedPrepaid) || cp.SupportedCardTypes.HasFlag(SupportedCardType.PrepaidGiftCard))
                .Where(cp => cp.BINRangeRegex != null)
                .Select(cp => cp.BINRangeRegex.ToString())
                .ToList();
            string regex;
            if (giftCardRegexes.Count == 0)
            {
                regex = "";
            }
            else if (giftCardRegexes.Count == 1)
            {
                regex = giftCardRegexes.Single();
            }
            else
            {
                var wrappedRegexes = giftCardRegexes.Select(r => string.Format("({0})", r));
                regex = string.Join("|", wrappedRegexes);
            }
            config.GiftCardRegex = regex;

            config.CardProcessors = _configuration.SystemSettings.Payment.CardProcessors
                .Select(cp => new CardProcessorSummary()
                {
                    SupportedCardTypes = (int)cp.SupportedCardTypes,
                    BINRangeRegex = cp.BINRangeRegex?.ToString()
                })
                .ToList();

            config.LoyaltyRegistrationRequirementType = this.GetLoyaltyRegistratonRequirementType();
        }

        private LoyaltyRegistrationRequirementType GetLoyaltyRegistratonRequirementType()
        {
            var cardProcessors = _configuration.SystemSettings.Payment.CardProcessors;
            if (cardProcessors == null)
            {
                return LoyaltyRegistrationRequirementType.None;
            }

            var pbp = cardProcessors.FirstOrDefault(c => c.SupportedCardTypes.HasFlag(SupportedCardType.PrepaidGiftCard));

            return pbp?.LoyaltyRegistrationRequirementType ?? LoyaltyRegistrationRequirementType.None;
        }

        public SiteStatus GetSiteStatus()
        {
            Validators.ValidateDeviceWithThrowExceptionOption(OrderEntryInstanceContext.DeviceId, true);
            var siteOpenState = _cacheManager.SiteOpenState;
            var siteIsOpen = this.GetOpenState(siteOpenState.CacheData).IsOpen;
            var guestFacingOpenState = _cacheManager.GuestFacingOverrideState;
            var retVal = new SiteStatus()
            {
                IsGuestFacingOpen = siteIsOpen && this.GetOpenState(guestFacingOpenState.CacheData).IsOpen,
                IsSiteOpen = siteIsOpen
            };

            Log.DebugFormat("IsGuestFacingOpen:{0} IsSiteOpen:{1}", retVal.IsGuestFacingOpen, retVal.IsSiteOpen);

            return retVal;
        }

        public OpenState GetGuestFacingState()
        {
            var guestFacingOpenState = _cacheManager.GuestFacingOverrideState;
            return this.GetOpenState(guestFacingOpenState.CacheData);
        }

        public void SetGuestFacingStateOverride(OverrideState newState)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(OrderEntryInstanceContext.DeviceId, true);
            Validators.ValidateUserWithThrowExceptionOption(OrderEntryInstanceContext.UserId, true);
            var guestFacingOpenState = _cacheManager.GuestFacingOverrideState;
            guestFacingOpenState.UpdateCacheValue(newState);
        }

        public RegistrationInfo RegisterDevice(string macAddress)
        {
            Log.DebugFormat("RegisterDevice with MAC Address{0}", macAddress);

            var info = _configurationManager.RegisterDevice(macAddress);
            RegisterWithSessionManager(info);

            return info;
        }

        public RegistrationInfo RegisterDevice(Guid registrationId, DeviceDiagnostics diagnostics)
        {
            Log.DebugFormat("RegisterDevice with {0}", registrationId);

            var info = _configurationManager.RegisterDevice(registrationId);

            if (info.Status == RegistrationInfo.RegistrationStatus.Unknown)
            {
                Log.DebugFormat("Device was not found for registration:{0}", registrationId);
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(String.Format(CommonResource.config_invalid_device_registration_id, registrationId)),
                                                                               CommonResource.faultreason_InvalidDevice);
            }

            RegisterWithSessionManager(info);
            this.LogDiagnostics(info.DeviceId, diagnostics);

            return info;
        }

        public RegistrationInfo RegisterDevice2(Guid registrationId, DeviceDiagnostics diagnostics)
        {
            Log.DebugFormat("RegisterDevice with {0}", registrationId);

            var info = _configurationManager.RegisterDevice(registrationId);

            RegisterWithSessionManager(info);
            this.LogDiagnostics(info.DeviceId, diagnostics);

            return info;
        }

        public RegistrationInfo RegisterNewDevice(Guid registrationId, string deviceCode, DeviceDiagnostics diagnostics)
        {
            Log.DebugFormat("RegisterNewDevice registrationId={0}, deviceCode={1}", registrationId, deviceCode);

            var info = _configurationManager.RegisterNewDevice(registrationId, deviceCode);

            RegisterWithSessionManager(info);
            this.LogDiagnostics(info.DeviceId, diagnostics);

            return info;
        }

        public void UpdatePaymentDeviceSN(Guid deviceId, string paymentDeviceSN)
        {
            Log.DebugFormat("UpdatePaymentDeviceSN deviceId={0}, paymentDeviceSN={1}", deviceId, paymentDeviceSN);
            this.LogDiagnostics(deviceId, new DeviceDiagnostics() { DeviceId = deviceId, PaymentDeviceSN = paymentDeviceSN });
        }

        /// <summary>
        /// A device that registered online is a valid device of the session manager from then on, at the address it called from.
        /// </summary>
        private void RegisterWithSessionManager(RegistrationInfo info)
        {
            if (info.Status == RegistrationInfo.RegistrationStatus.Online)
            {
                IPAddress address;
                _sessionManager.RegisterDevice(info.DeviceId, IPAddress.TryParse(Network.GetRemoteIpAddress(OperationContext.Current), out address) ? address : IPAddress.Loopback);
            }
        }

        private void LogDiagnostics(Guid deviceId, DeviceDiagnostics diagnostics)
        {
            if (diagnostics != null)
            {
                diagnostics.DeviceId = deviceId;
            }
            else
            {
                diagnostics = new DeviceDiagnostics() { DeviceId = deviceId, ApplicationVersion = "Unknown", HardwareModel = "Unknown", OperatingSystem = "Unknown" };
            }

            RenrotecServices.ListenerHubProxy.SetDeviceDiagnosticsAsync(diagnostics);
        }

        public void RegisterPushId(Guid deviceId, string pushId)
        {
            _redis.HashSet(RedisKeys.DevicePushIds(), deviceId.ToString(), pushId);
        }

        public string GetDevicePushId(Guid deviceId)
        {
            return _redis.HashGet(RedisKeys.DevicePushIds(), deviceId.ToString());
        }

        public Dictionary<string, string> GetAllPushIds()
        {
            return _redis.HashGetAll(RedisKeys.DevicePushIds()).ToStringDictionary();
        }

        public List<Area> GetMenusForAllAreas(Guid deviceId)
        {
            var retVal = new List<Area>();
            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            try
            {
                retVal.AddRange(_configurationManager.GetMenusForAllAreas());
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return retVal;
        }

        public string GetMenuDataCompressedJson(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.CompressedFlatMenuDataJson;
        }

        public Area GetMenuForArea(Guid deviceId, Guid areaId)
        {
            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            Area retVal = null;
            try
            {
                retVal = _configurationManager.GetMenusForArea(areaId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return retVal;
        }

        public Menu GetMenu(Guid menuId)
        {
            return _configurationManager.GetMenu(menuId);
        }

        public List<MenuItemCategory> GetAllMenuItemCategories()
        {
            return _configurationManager.GetAllMenuItemCategories();
        }

        public List<MenuItem> GetMenuItemsByMenuItemCategoryId(Guid menuitemcategoryId)
        {
            return _configurationManager.GetMenuItemsByMenuItemCategoryId(menuitemcategoryId);
        }

        public List<MenuItem> GetSystemGeneratedMenuItems()
        {
            return _configurationManager.GetSystemGeneratedMenuItems();
        }

        public List<Setting> GetSystemSettings(string subsystem)
        {
            return SystemSettings.Instance.GetSettings(subsystem).ToList();
        }

        public Renrotec.DAL.MenuItem CreateMenuItem(Renrotec.DAL.MenuItem menuitem)
        {
            return _configurationManager.CreateMenuItem(menuitem);
        }

        public Printer GetPrinterForLocation(Guid locationId)
        {
            return _configurationManager.GetPrimaryPrinterForLocation(locationId);
        }

        public Location GetDefinitionForLocationById(Guid deviceId, Guid locationId)
        {
            Log.DebugFormat("GetDefinitionForLocationById deviceId={0}, locationId={1}", deviceId, locationId);

            Location retVal = null;
            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            retVal = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);

            return retVal;
        }

        public Area GetDefinitionForAreaById(Guid deviceId, Guid areaId)
        {
            Log.DebugFormat("GetDefinitionForAreaById deviceId={0}, areaId={1}", deviceId, areaId);
            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            Area retVal = null;

            using (var dal = new AreaDal())
            {
                var area = dal.SelectRecordById(areaId);
                if (area != null)
                {
                    retVal = AutoMapper.Mapper.Map<Area>(area);
                    if (retVal.Locations == null)
                    {
                        retVal.Locations = _cacheManager.Locations.Where(l => l.AreaId == areaId).ToList();
                    }
                }
            }

            return retVal;
        }

        public byte[] GetBinaryForMediaById(Guid deviceId, Guid mediaItemId)
        {
            Log.DebugFormat("GetMediaBinaryById deviceId={0}, mediaItemId={1}", deviceId, mediaItemId);
            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _configurationManager.GetMediaBinaryById(mediaItemId);
        }

        public Jukebox GetJukeboxConfiguration(Uri proxyUrl)
        {
            var manager = this._configurationManager;

            var jukebox = manager.GetJukeboxConfiguration();

            return jukebox;
        }

        public bool UpdateLocationLayout(Guid deviceId, List<LocationLayout> layouts)
        {
            Log.DebugFormat("UpdateLocationLayout Called By DeviceId: {0}", deviceId);

            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            // Remove any layouts from the list that don't have a matching Location
            // If we send these to the server, it will throw an exception.
            List<LocationLayout> layoutsWithExistingLocations;
            Guid layoutId;
            try
            {
                layoutsWithExistingLocations = this.RemoveLocationLayoutsWithNoMatchingLocation(layouts);

                // Get the default layout id and update all layouts to use it
                layoutId = new LayoutDal().SelectRecordAll().First(o => o.DefaultLayout).LayoutId;
                foreach (var layout in layoutsWithExistingLocations)
                {
                    layout.LayoutId = layoutId;
                }

                _tableManager.UpdateTableLayout(deviceId, layoutsWithExistingLocations);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return true;
        }

        public bool UpdateLocationLayoutsMultiple(Guid deviceId, List<LocationLayout> layouts)
        {
            Log.DebugFormat("UpdateLocationLayoutsMultiple Called By DeviceId: {0}", deviceId);

            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            // Remove any layouts from the list that don't have a matching Location
            // If we send these to the server, it will throw an exception.
            try
            {
                var layoutsWithExistingLocations = this.RemoveLocationLayoutsWithNoMatchingLocation(layouts);

                _tableManager.UpdateTableLayout(deviceId, layoutsWithExistingLocations);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return true;
        }

        private List<LocationLayout> RemoveLocationLayoutsWithNoMatchingLocation(List<LocationLayout> layouts)
        {
            var layoutsWithExistingLocations = new List<LocationLayout>();
            foreach (var layout in layouts)
            {
                if (_configuration.Restaurant.Locations.ContainsKey(layout.LocationId))
                {
                    layoutsWithExistingLocations.Add(layout);
                }
                else
                {
                    Log.WarnFormat("Unknown Location:  {0}.  Cannot update location layout information.", layout.LocationId);
                }
            }
            return layoutsWithExistingLocations;
        }

        public bool UpdateLayouts(List<Layout> layouts)
        {
            foreach (var layout in layouts)
            {
                _tableManager.UpdateLayout(layout);
            }

            return true;
        }

        public List<Layout> GetLayouts(Guid deviceId)
        {
            Log.DebugFormat("GetLayouts Called By DeviceId: {0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var retVal = _tableManager.GetLayouts();

            Log.DebugFormat("GetLayouts returning for DeviceId: {0}", deviceId);
            return retVal;
        }

        public void DeleteLayout(Guid deviceId, Guid layoutId)
        {
            Log.DebugFormat("DeleteLayout Called By DeviceId: {0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            _tableManager.DeleteLayout(layoutId);
        }

        public string GetLocationDataJson(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var data = new List<LocationConfigurationData>();

            try
            {
                var locationLayoutDal = new LocationLayoutDal();
                var layoutDal = new LayoutDal();
                var locationUserDal = new LocationUserDal();
                var userDal = new UserDal();
                var locationDal = new LocationDal();

                var defaultLayoutId = layoutDal.SelectRecordAll().First(o => o.DefaultLayout).LayoutId;
                var activeTables = locationDal.SelectActiveTables();
                foreach (var locationDefinition in activeTables)
                {
                    var existingData = data.Exists(x => x.LocationId == locationDefinition.LocationId);
                    if (existingData)
                    {
                        continue;
                    }

                    var tableDefinition = new LocationConfigurationData();
                    tableDefinition.LocationId = locationDefinition.LocationId;
                    tableDefinition.TableNumber = locationDefinition.TableNumber;
                    tableDefinition.AssignedUsers = new List<UserConfigurationData>();

                    var location = locationLayoutDal.SelectRecordById(locationDefinition.LocationId);
                    if (location != null)
                    {
                        if (location.LayoutId == defaultLayoutId)
                        {
                            tableDefinition.LocationType = location.LocationType ?? 0;
                            tableDefinition.XPosition = location.XPosition ?? 0;
                            tableDefinition.YPosition = location.YPosition ?? 0;
                            tableDefinition.Rotation = location.Rotation ?? 0;
                            tableDefinition.Scale = location.Scale.HasValue ? (float)location.Scale.Value : 0;
                            tableDefinition.IsDisplayedGraphically = location.IsDisplayedGraphically;
                        }
                    }

                    foreach (var tableUser in locationUserDal.SelectRecordsByLocation(locationDefinition.LocationId))
                    {
                        var user = userDal.SelectRecordById(tableUser.UserId);
                        if (user == null || user.Disabled)
                        {
                            _locationService.UnassignUsers(deviceId, locationDefinition.LocationId, new List<Guid>() { tableUser.UserId });
                        }
                        else
                        {
                            var userConfigData = new UserConfigurationData
                            {
                                UserId = tableUser.UserId,
                                UserName = user != null ? user.UserName : "Unknown"
                            };
                            tableDefinition.AssignedUsers.Add(userConfigData);
                        }
                    }
                    tableDefinition.AssignedTeam = _teamManager.GetTeamAssignedToLocation(locationDefinition.LocationId);
                    data.Add(tableDefinition);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            var retVal = Common.Utilities.JsonSerializationUtility.SerializeObject(Encoding.UTF8, data);
            return retVal;
        }

        public string GetLocationLayoutsJson(Guid deviceId, Guid layoutId)
        {
            Log.DebugFormat("GetLocationLayoutsJson called for deviceId={0}, layoutId={1}", deviceId, layoutId);

            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var data = new List<LocationConfigurationData>();
            string retVal;

            try
            {
                var locationLayoutDal = new LocationLayoutDal();
                var locationUserDal = new LocationUserDal();
                var userDal = new UserDal();
                var locationDal = new LocationDal();

                var activeTables = locationDal.SelectActiveTables();
                var layouts = new List<Renrotec.DAL.EntityFramework.LocationLayout>();

                if (layoutId != Guid.Empty)
                {
                    layouts = locationLayoutDal.SelectRecordByLayoutId(layoutId);
                }
                else
                {
                    layouts = locationLayoutDal.SelectRecordAll();
                }

                foreach (var locationDefinition in activeTables)
                {
                    var existingData = data.Exists(x => x.LocationId == locationDefinition.LocationId);
                    if (existingData)
                    {
                        continue;
                    }

                    if (layouts.Where(o => o.LocationId == locationDefinition.LocationId).Count() == 0)
                    {
                        continue;
                    }

                    var tableDefinition = new LocationConfigurationData
                    {
                        LocationId = locationDefinition.LocationId,
                        TableNumber = locationDefinition.TableNumber
                    };
                    tableDefinition.AssignedUsers = new List<UserConfigurationData>();

                    var location = layouts.FirstOrDefault(o => o.LocationId == locationDefinition.LocationId);
                    if (location != null)
                    {
                        tableDefinition.LocationType = location.LocationType ?? 0;
                        tableDefinition.XPosition = location.XPosition ?? 0;
                        tableDefinition.YPosition = location.YPosition ?? 0;
                        tableDefinition.Rotation = location.Rotation ?? 0;
                        tableDefinition.Scale = location.Scale.HasValue ? (float)location.Scale.Value : 0;
                        tableDefinition.IsDisplayedGraphically = location.IsDisplayedGraphically;
                        tableDefinition.LayoutId = location.LayoutId;
                    }

                    foreach (var tableUser in locationUserDal.SelectRecordsByLocation(locationDefinition.LocationId))
                    {
                        var user = userDal.SelectRecordById(tableUser.UserId);
                        if (user == null || user.Disabled)
                        {
                            _locationService.UnassignUsers(deviceId, locationDefinition.LocationId, new List<Guid>() { tableUser.UserId });
                        }
                        else
                        {
                            var userConfigData = new UserConfigurationData
                            {
                                UserId = tableUser.UserId,
                                UserName = user != null ? user.UserName : "Unknown"
                            };
                            tableDefinition.AssignedUsers.Add(userConfigData);
                        }
                    }
                    tableDefinition.AssignedTeam = _teamManager.GetTeamAssignedToLocation(locationDefinition.LocationId);
                    data.Add(tableDefinition);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            retVal = Common.Utilities.JsonSerializationUtility.SerializeObject(Encoding.UTF8, data);

            Log.DebugFormat("GetLocationLayoutsJson returning for deviceId={0}", deviceId);

            return retVal;
        }

        public DateTime GetLocationDataJsonTimestamp(Guid deviceId)
        {
            var lastUserAssigned = DateTime.MinValue;
            var lastModifiedLayout = DateTime.MinValue;

            var isDeviceIdValid = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            var dal = new LocationUserDal();

            var record = dal.SelectMostRecentRecord();
            if (record != null)
            {
                lastUserAssigned = record.CreatedOn ?? DateTime.MinValue;
            }

            var locationLayoutDal = new LocationLayoutDal();
            var recentLayoutRecord = locationLayoutDal.SelectMostRecentRecord();
            if (recentLayoutRecord != null)
            {
                lastModifiedLayout = recentLayoutRecord.ModifiedOn;
            }

            return lastUserAssigned > lastModifiedLayout ? lastUserAssigned : lastModifiedLayout;
        }

        public List<AdjustmentReason> GetAdjustmentReasons(Guid deviceId)
        {
            Log.DebugFormat("GetAdjustmentReasons called by deviceId: {0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _cacheManager.AdjustmentReasons.Where(ar => !ar.IsSystemGenerated).ToList();
        }

        public List<AdjustmentReason> GetAdjustmentReasonsByType(AdjustmentType adjustmentType)
        {
            Log.DebugFormat("GetAdjustmentReasonsByType called: {0}", adjustmentType);
            return _configurationManager.GetAdjustmentReasonsByTypeId(adjustmentType);
        }

        public AdjustmentReason GetAdjustmentReasonById(Guid adjustmentReasonId)
        {
            Log.DebugFormat("GetAdjustmentReasonById called: {0}", adjustmentReasonId);
            return _configurationManager.GetAdjustmentReasonById(adjustmentReasonId);
        }

        public List<Gratuity> GetGratuityDefinitions()
        {
            Log.DebugFormat("GetGratuityDefinitions called");
            List<Gratuity> gratuities = AutoMapper.Mapper.Map<List<Gratuity>>(_configurationManager.GetGratuityReasons());
            gratuities.ForEach(d => { if (d.IsPercentage) d.Amount = d.Amount * 100; }); // convert the percentage values from the 0.XX scale back to the 1-100 scale.
            return gratuities;
        }

        #region Media (Not Unity) //////////////////////////////////////////////////////////////////
        public List<MediaItem> GetAllMedia()
        {
            return _configurationManager.GetAllMedia();
        }

        public MediaItem GetMediaById(Guid mediaItemId)
        {
            return _configurationManager.GetMediaById(mediaItemId);
        }

        public List<MediaItem> GetMediaByMenuId(Guid menuId)
        {
            return _configurationManager.GetMediaByMenuId(menuId);
        }

        public List<MediaItem> GetMediaByMenuItemId(Guid menuItemId)
        {
            return _configurationManager.GetMediaByMenuItemId(menuItemId);
        }

        public List<MediaItem> GetMediaByComponentId(Guid componentId)
        {
            return _configurationManager.GetMediaByComponentId(componentId);
        }

        public List<MediaItem> GetMediaByTag(string tagText)
        {
            return _configurationManager.GetMediaByTag(tagText);
        }

        public List<string> GetAllMediaTags()
        {
            return _configurationManager.GetAllMediaTags();
        }

        public List<MediaItemTag> GetTagsContainingText(string tagText)
        {
            return _configurationManager.GetTagsContainingText(tagText);
        }

        public List<MediaItemTag> GetMediaItemTags()
        {
            return _configurationManager.GetMediaItemTags();
        }

        public string GetMediaPackage(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return Convert.ToBase64String(_configurationManager.GetMediaPackage(deviceId));
        }

        public byte[] GetMediaPackageBytes(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            Log.Debug("GetMediaPackageBytes called.");
            return _configurationManager.GetMediaPackage(deviceId);
        }

        public Stream GetMediaPackageStream(Guid deviceId)
        {
            Log.Debug("GetMediaPackageStream called.");
            return _configurationManager.GetMediaPackageStream(deviceId);
        }

        public DateTime GetMediaPackageTimeStamp()
        {
            return _configurationManager.GetMediaPackageTimeStamp();
        }

        public bool SetMenuCache(string requestKeyValue, string data)
        {
            var retVal = true;
            var status = PayloadStatus.Error;

            var requestKey = Guid.Empty;

            try
            {
                if (Guid.TryParse(requestKeyValue, out requestKey))
                {
                    Log.DebugFormat("SetMenuCache: valid key {0}", requestKeyValue);
                    _cacheManager.UpdateJSONMenuCache(requestKey, data);
                    status = PayloadStatus.Complete;
                }
                else
                {
                    Log.ErrorFormat("SetMenuCache: invalid key {0}", requestKeyValue);
                    throw new InvalidOperationException("Invalid key.");
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("SetMenuCache exception. {0}", ex);
                status = PayloadStatus.FileProcessingFailedPermanentlyDalException;
                retVal = false;
            }
            finally
            {
                if (requestKey != Guid.Empty) UpdateNotificationPayloadStatus(requestKey, status);
            }

            return retVal;
        }

        public bool RefreshCacheMember(CacheMemberType cacheItem)
        {
            try
            {
                _cacheManager.RefreshSingleCache(cacheItem);

                // currently we are using CacheMemberType.SiteOpenState for chnage of Operatation Mode
                // We need to notify the clients of a mode change for them to refersh their status
                // That is why I am sending this Ping message, does not matter if it is OFB or offline.
                // If device is not registered, you will not receive the ping
                if (cacheItem == CacheMemberType.SiteOpenState)
                {
                    var sitestatusmessage = new RenrotecMessage { Topic = RenrotecTopic.Notification_Device, SourceId = SystemSettings.RenrotecSystemUserId, Event = RenrotecEvent.Ping };
                    foreach (var deviceId in _sessionManager.GetAllListeners())
                    {
                        _socketManager.SendCommand(sitestatusmessage, deviceId);
                    }

                    Log.DebugFormat("Cache Type: {0} updated. Socket messages sent at {1}", cacheItem, DateTime.Now.ToLongTimeString());
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while updating a single cache member", ex);
                return false;
            }

            return true;
        }

        public bool IsDataCacheReady()
        {
            return _cacheManager.CurrentState == CachingStatusType.Completed;
        }

        public DateTime GetMenuDataCacheTimestamp()
        {
            return _cacheManager.GetTimeStamp(CacheMemberType.JsonFile);
        }

        public void SetLaborScheduleCache(string requestKeyValue, string data)
        {
            var status = PayloadStatus.Error;

            var requestKey = Guid.Empty;

            try
            {
                if (Guid.TryParse(requestKeyValue, out requestKey))
                {
                    Log.DebugFormat("SetLaborScheduleCache: valid key {0}", requestKeyValue);
                    _cacheManager.UpdateJSONLaborScheduleCache(requestKey, data);
                    status = PayloadStatus.Complete;
                }
                else
                {
                    Log.ErrorFormat("SetLaborScheduleCache: invalid key {0}", requestKeyValue);
                    throw new InvalidOperationException("Invalid key.");
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("SetLaborScheduleCache exception. {0}", ex);
                status = PayloadStatus.FileProcessingFailedPermanentlyDalException;
            }
            finally
            {
                if (requestKey != Guid.Empty) UpdateNotificationPayloadStatus(requestKey, status);
            }
        }

        public bool SetCALSAVOJsonCache(string requestKeyValue, string data)
        {
            var retVal = true;

            PayloadStatus status = PayloadStatus.Error;
            var requestKey = Guid.Empty;
            try
            {
                if (Guid.TryParse(requestKeyValue, out requestKey))
                {
                    Log.DebugFormat("SetCALSAVOJsonCache: valid key {0}", requestKeyValue);
                    _cacheManager.UpdateCALSAVOJsonCache(requestKey, data);
                    status = PayloadStatus.Complete;
                }
                else
                {
                    Log.ErrorFormat("SetCALSAVOJsonCache: invalid key {0}", requestKeyValue);
                    throw new InvalidOperationException("Invalid key.");
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("SetCALSAVOJsonCache exception. {0}", ex);
                status = PayloadStatus.FileProcessingFailedPermanentlyDalException;
                retVal = false;
            }
            if (requestKey != Guid.Empty) UpdateNotificationPayloadStatus(requestKey, status);

            return retVal;
        }

        public bool SetCALSAVOJsonUserCache(string requestKeyValue, string data)
        {
            bool retVal = true;
            var requestKey = Guid.Empty;
            var status = PayloadStatus.Error;

            lock (new object())
            {
                //Backup for a rollback in case anything goes wrong (probably the DB)
                MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO original = JsonConvert.DeserializeObject<MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO>(JsonConvert.SerializeObject(_cacheManager.CALSAVOJson.CacheData));
                try
                {
                    if (Guid.TryParse(requestKeyValue, out requestKey))
                    {
                        Log.DebugFormat("SetCALSAVOJsonCache: valid key {0}", requestKeyValue);
                    }
                    else
                    {
                        Log.ErrorFormat("SetCALSAVOJsonCache: invalid key {0}", requestKeyValue);
                        throw new InvalidOperationException("Invalid key.");
                    }

                    #region Deserialize
                    List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User> users = new List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User>();
                    if (data.StartsWith("["))
                        users = JsonSerializer.DeserializeJavaScriptSerializer<List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User>>(data);
                    else
                        users.Add(JsonSerializer.DeserializeJavaScriptSerializer<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User>(data));

                    List<Guid> userIds = users.Select(u => u.UserId).Distinct().ToList() ?? new List<Guid>();

                    List<Guid> jobIds = users.SelectMany(u => u.UserJobRates).Select(r => r.JobId).Distinct().ToList() ?? new List<Guid>();

                    #endregion

                    #region Clear Existing

                    List<MELVAVEL.DTOAdapter.CALSAVOModels.UserRoles> roleIds = _cacheManager.CALSAVOJson.CacheData.UserRoles
                        .Where(r => userIds.Contains(r.UserId))
                        .Distinct().ToList() ?? new List<MELVAVEL.DTOAdapter.CALSAVOModels.UserRoles>();

                    _cacheManager.CALSAVOJson.CacheData.AreaRoles.RemoveAll(o => roleIds.Select(r => r.UserRoleId).Contains(o.UserRoleId));
                    _cacheManager.CALSAVOJson.CacheData.RolePermissions.RemoveAll(o => roleIds.Select(r => r.RoleId).Contains(o.RoleId));
                    _cacheManager.CALSAVOJson.CacheData.UserRoles.RemoveAll(o => userIds.Contains(o.UserId));
                    _cacheManager.CALSAVOJson.CacheData.UserJobRates.RemoveAll(o => userIds.Contains(o.UserId));
                    _cacheManager.CALSAVOJson.CacheData.Users.RemoveAll(o => userIds.Contains(o.UserId));
                    _cacheManager.CALSAVOJson.CacheData.JobPaymentOptions.RemoveAll(o => jobIds.Contains(o.JobId));
                    _cacheManager.CALSAVOJson.CacheData.JobAdjustmentReasons.RemoveAll(o => jobIds.Contains(o.JobId));
                    _cacheManager.CALSAVOJson.CacheData.JobAreasAccesses.RemoveAll(o => jobIds.Contains(o.JobId));
                    _cacheManager.CALSAVOJson.CacheData.JobPermissions.RemoveAll(o => jobIds.Contains(o.JobId));
                    _cacheManager.CALSAVOJson.CacheData.JobWorkflows.RemoveAll(o => jobIds.Contains(o.JobId));
                    #endregion

                    #region Add
                    //Add/Update Permissions
                    List<Guid> addedOrDone = new List<Guid>();
                    Log.Debug("Add/Update Permissions");
                    foreach (var p in users.SelectMany(u => u.UserRoles).SelectMany(a => a.Role.Permissions).Distinct())
                    {
                        if (addedOrDone.Contains(p.PermissionId)) continue;

                        var existing = _cacheManager.CALSAVOJson.CacheData.Permissions
                            .Where(o => o.PermissionId == p.PermissionId).FirstOrDefault();

                        if (existing != null)
                        {
                            existing.Description = p.Description;
                            existing.Name = p.Name;
                            existing.PermissionCode = p.PermissionCode;
                        }
                        else
                        {
                            _cacheManager.CALSAVOJson.CacheData.Permissions.Add(new MELVAVEL.DTOAdapter.CALSAVOModels.Permissions
                            {
                                Description = p.Description,
                                Name = p.Name,
                                PermissionCode = p.PermissionCode,
                                PermissionId = p.PermissionId
                            });
                        }
                        addedOrDone.Add(p.PermissionId);
                    }

                    //Add/Update Roles
                    Log.Debug("Add/Update Roles");
                    var users_roles = users.SelectMany(u => u.UserRoles).Select(r => r.Role).Distinct();
                    addedOrDone.Clear();
                    foreach (var r in users_roles)
                    {
                        if (addedOrDone.Contains(r.RoleId)) continue;
                        var existing = _cacheManager.CALSAVOJson.CacheData.Roles
                            .Where(o => o.RoleId == r.RoleId).FirstOrDefault();
                        if (existing != null)
                        {
                            existing.Description = r.Description;
                            existing.Name = r.Name;
                        }
                        else
                        {
                            _cacheManager.CALSAVOJson.CacheData.Roles.Add(
                                new MELVAVEL.DTOAdapter.CALSAVOModels.Roles
                                {
                                    Description = r.Description,
                                    Name = r.Name,
                                    RoleId = r.RoleId
                                });
                        }
                        addedOrDone.Add(r.RoleId);
                    }

                    Log.Debug("Add Role Permissions");
                    foreach (var r in users_roles)
                    {
                        foreach (var p in r.Permissions)
                        {
                            _cacheManager.CALSAVOJson.CacheData.RolePermissions.Add(
                                new MELVAVEL.DTOAdapter.CALSAVOModels.RolePermissions
                                {
                                    PermissionId = p.PermissionId,
                                    RoleId = r.RoleId,
                                    RolePermissionId = Guid.NewGuid()
                                });
                        }
                    }

                    //Add Jobs
                    Log.Debug("Add/Update Jobs");
                    var jobs = users.SelectMany(u => u.UserJobRates).Select(r => r.Jobs).Distinct();
                    addedOrDone.Clear();
                    // only add payment options present in entity framework
                    // otherwise you will break downstream calls base62 payment processor and GetAllActivePMSPaymentTypes()
                    var paymentOptions = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.Select(p => p.PaymentOptionId).ToList() ?? new List<Guid>();
                    var adjustmentReasons = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.Select(a => a.AdjustmentReasonID).ToList() ?? new List<Guid>();
                    var jobAreasAccesses = _cacheManager.CALSAVOJson.CacheData.Areas.Select(a => a.AreaId).ToList() ?? new List<Guid>();
                    var jobPermissions = _cacheManager.CALSAVOJson.CacheData.Permissions.Select(a => a.PermissionId).ToList() ?? new List<Guid>();
                    var jobWorkflows = _cacheManager.CALSAVOJson.CacheData.Workflows.Select(a => a.WorkflowId).ToList() ?? new List<Guid>();

                    foreach (var j in jobs)
                    {
                        if (addedOrDone.Contains(j.JobId)) continue;
                        var existing = _cacheManager.CALSAVOJson.CacheData.Jobs
                            .Where(o => o.JobId == j.JobId).FirstOrDefault();
                        if (existing != null)
                        {
                            existing.Name = j.Name;
                            existing.Description = j.Description;
                            existing.ExternalCode = j.ExternalCode;
                        }
                        else
                        {
                            _cacheManager.CALSAVOJson.CacheData.Jobs.Add(
                                new MELVAVEL.DTOAdapter.CALSAVOModels.Jobs
                                {
                                    JobId = j.JobId,
                                    Name = j.Name,
                                    Description = j.Description,
                                    ExternalCode = j.ExternalCode
                                });
                        }
                        addedOrDone.Add(j.JobId);

                        //Add Job paymentOptions for this Job Id
                        foreach (var jpo in j.JobPaymentOptions)
                        {
                            if (paymentOptions.Contains(jpo.PaymentOptionId))
                            {
                                _cacheManager.CALSAVOJson.CacheData.JobPaymentOptions.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.JobPaymentOptions
                                    {
                                        JobId = jpo.JobId,
                                        JobPaymentOptionId = Guid.NewGuid(),
                                        PaymentOptionId = jpo.PaymentOptionId
                                    });
                            }
                        }

                        //Add Job adjustmentReasons for this Job Id
                        foreach (var jobAdjustmentReason in j.JobAdjustmentReasons)
                        {
                            if (adjustmentReasons.Contains(jobAdjustmentReason.AdjustmentReasonId))
                            {
                                _cacheManager.CALSAVOJson.CacheData.JobAdjustmentReasons.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.JobAdjustmentReasons
                                    {
                                        JobId = jobAdjustmentReason.JobId,
                                        AdjustmentReasonId = jobAdjustmentReason.AdjustmentReasonId
                                    });
                            }
                        }

                        //Add Job jobAreasAccesses for this Job Id
                        foreach (var jobAreaAccess in j.JobAreaAccesses)
                        {
                            if (jobAreasAccesses.Contains(jobAreaAccess.AreaId))
                            {
                                _cacheManager.CALSAVOJson.CacheData.JobAreasAccesses.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.JobAreasAccesses
                                    {
                                        JobId = jobAreaAccess.JobId,
                                        AreaId = jobAreaAccess.AreaId
                                    });
                            }
                        }

                        //Add Job JobPermissions for this Job Id
                        foreach (var jobPermission in j.JobPermissions)
                        {
                            if (jobPermissions.Contains(jobPermission.PermissionId))
                            {
                                _cacheManager.CALSAVOJson.CacheData.JobPermissions.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.JobPermissions
                                    {
                                        JobId = jobPermission.JobId,
                                        PermissionId = jobPermission.PermissionId
                                    });
                            }
                        }

                        //Add Job JobWorkflows for this Job Id
                        foreach (var jobWorkflow in j.JobWorkflows)
                        {
                            if (jobWorkflows.Contains(jobWorkflow.WorkflowId))
                            {
                                _cacheManager.CALSAVOJson.CacheData.JobWorkflows.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.JobWorkflows
                                    {
                                        JobId = jobWorkflow.JobId,
                                        WorkflowId = jobWorkflow.WorkflowId
                                    });
                            }
                        }
                    }

                    var existingAreas = _cacheManager.CALSAVOJson.CacheData.Areas.Select(a => a.AreaId).ToList() ?? new List<Guid>();

                    //Adding Users
                    Log.Debug("Adding Users");
                    addedOrDone.Clear();
                    foreach (var u in users)
                    {
                        if (addedOrDone.Contains(u.UserId)) continue;
                        Log.DebugFormat("Adding User {0} ({1}", u.FullName, u.UserId);

                        // Workaround for a SiteUsers database constraint conflict: the same user may come with several sites of the same account.
                        // This workaround uses the site user entry that matches this server's site.
                        var siteUser = u.SiteUsers.FirstOrDefault(su => su.SiteId == ApplicationSettings.ServerSite.SiteId && su.UserId == u.UserId);
                        // if there are multiple siteusers with the same id
                        // add positive user if any exist.
                        bool disabled = u.Disabled;
                        if (siteUser != null && siteUser.AssignedSite.HasValue) { if (!siteUser.AssignedSite.Value) disabled = true;  }

                        _cacheManager.CALSAVOJson.CacheData.Users.Add(
                          new MELVAVEL.DTOAdapter.CALSAVOModels.Users
                          {
                              Disabled = disabled,
                              ExternalCode = u.ExternalCode,
                              FullName = u.FullName,
                              KeyCode = u.KeyCode,
                              NickName = u.Nickname,
                              Password = u.Password,
                              UserId = u.UserId,
                              UserName = u.UserName,
                              UserName2 = u.UserName2
                          });

                        addedOrDone.Add(u.UserId);
                        //Add UserRoles
                        Log.Debug("Adding UserRoles");
                        foreach (var userRole in u.UserRoles)
                        {
                            _cacheManager.CALSAVOJson.CacheData.UserRoles.Add(
                             new MELVAVEL.DTOAdapter.CALSAVOModels.UserRoles
                             {
                                 RoleId = userRole.RoleId,
                                 UserId = userRole.UserId,
                                 UserRoleId = userRole.UserRoleId
                             });

                            //Add ArearRoles
                            Log.Debug("Adding AreaRoles");
                            foreach (var roleArea in userRole.AreaRoles.Where(a => existingAreas.Contains(a.AreaId)))
                            {
                                _cacheManager.CALSAVOJson.CacheData.AreaRoles.Add(
                               new MELVAVEL.DTOAdapter.CALSAVOModels.AreaRoles
                               {
                                   UserRoleId = userRole.UserRoleId,
                                   AreaId = roleArea.AreaId,
                                   AreaRoleId = roleArea.AreaRoleId
                               });
                            }
                        }

                        //Add UserJobRates
                        Log.DebugFormat("Adding UserJobRates");
                        foreach (var ujr in u.UserJobRates)
                        {
                            _cacheManager.CALSAVOJson.CacheData.UserJobRates.Add(
                                    new MELVAVEL.DTOAdapter.CALSAVOModels.UserJobRates
                                    {
                                        UserId = ujr.UserId,
                                        ActivationDate = ujr.ActivationDate,
                                        JobId = ujr.JobId,
                                        Rate = ujr.Rate,
                                        UserJobRateId = ujr.UserJobRateId
                                    });
                        }
                    }
                    #endregion

                    #region DB Update
                    _cacheManager.CALSAVOJson.UpdateCacheValue(_cacheManager.CALSAVOJson.CacheData);
                    RefreshCacheMember(CacheMemberType.SiteOpenState);
                    RefreshCacheMember(CacheMemberType.UsersCache);
                    status = PayloadStatus.Complete;
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("SetCALSAVOJsonUserCache exception. {0}", ex);
                    _cacheManager.CALSAVOJson.UpdateCacheValue(original);
                    status = PayloadStatus.FileProcessingFailedPermanentlyDalException;
                    retVal = false;
                }
                finally
                {
                    if (requestKey != Guid.Empty) UpdateNotificationPayloadStatus(requestKey, status);
                }
            }

            return retVal;
        }

        public DateTime GetLaborScheduleDataCacheTimestamp()
        {
            return _cacheManager.GetTimeStamp(CacheMemberType.LaborSchedules);
        }

        public DateTime GetCALSAVOJsonDataCacheTimestamp()
        {
            return _cacheManager.GetTimeStamp(CacheMemberType.CALSAVOJsonCache);
        }

        #endregion //////////////////////////////////////////////////////////////////

        #region Updates

        public bool HasPendingUpdates(Guid deviceId)
        {
            var retVal = false;
            try
            {
                Log.DebugFormat("HasPendingUpdates called, deviceId={0}", deviceId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
                retVal = _configurationManager.PendingUpdatesExist();
            }
            catch (Exception ex)
            {
                retVal = false;
                Log.Error(ex);
            }
            Log.DebugFormat("HasPendingUpdates returning, deviceId={0}", deviceId);
            return retVal;
        }

        public List<Update> GetPendingUpdates(Guid deviceId)
        {
            Log.DebugFormat("GetPendingUpdates called, deviceId={0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _configurationManager.GetPendingUpdates();
        }

        public List<Update> GetUpdatesByDateRange(Guid deviceId, DateTime startDate, DateTime? endDate)
        {
            Log.DebugFormat("GetUpdatesByDateRange called, deviceId={0}, startDate, endDate", deviceId, startDate, endDate.HasValue ? endDate : DateTime.MinValue);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _configurationManager.GetAppliedUpdates(startDate, endDate);
        }

        public bool ProcessSelectedUpdates(Guid deviceId, List<Guid> updateIds)
        {
            Log.DebugFormat("ProcessSelectedUpdates called, deviceId={0}, updateIds={1}", deviceId, string.Join(", ", updateIds));
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _configurationManager.ProcessSelectedUpdates(updateIds);
        }

        public void HandleUpdateReceivedEvent(Guid deviceId, List<Update> updates)
        {
            Log.DebugFormat("GetPendingUpdates called, deviceId={0}", deviceId);
            _sessionManager.SendPendingUpdateNotification(deviceId, new List<Guid>() { Guid.Empty });
        }

        #endregion

        #region Unavailble Menu Items
        public DateTime PublishUnavailableItems(Guid deviceId, Guid userId, List<Guid> menuItems, List<Guid> components, List<Guid> servingOptions, bool hideUnavailableInUI)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;

            try
            {
                Log.DebugFormat("PublishUnavailableItems called deviceId={0} userId={1} menuItems={2} components={3} servingOptions={4}",
                    deviceId, userId, menuItems.Count, components.Count, servingOptions.Count);

                _cacheManager.SetUnavailableItems(deviceId, userId, menuItems, components, servingOptions, hideUnavailableInUI);
                retVal = GetCacheTimeStamp(CacheMemberType.UnavailableItems);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("PublishUnavailableItems error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedUnavailableItemsTimestamp()
        {
            return GetCacheTimeStamp(CacheMemberType.UnavailableItems);
        }

        public UnavailableItems GetPublishedUnavailableItems(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.UnavailableItems.CacheData;
        }

        #endregion

        #region Stock Levels
        public DateTime PublishStockLevels(Guid deviceId, Guid userId, bool hideUnavailableInUI, List<StockLevel> menuItems, List<StockLevel> components)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;

            try
            {
                Log.DebugFormat("PublishStockLevels called deviceId={0} userId={1} hideUnavailableInUI={2} menuItems={3} components={4}",
                    deviceId, userId, hideUnavailableInUI, menuItems.Count, components.Count);

                _cacheManager.SetStockLevels(deviceId, userId, hideUnavailableInUI, menuItems, components, true);
                retVal = this.GetCacheTimeStamp(CacheMemberType.StockLevels);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("PublishStockLevels error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedStockLevelsTimestamp()
        {
            return this.GetCacheTimeStamp(CacheMemberType.StockLevels);
        }

        public Renrotec.DAL.DTO.UnavailableItems.StockLevels GetPublishedStockLevels(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.StockLevels.CacheData;
        }
        #endregion

        public TimeClockConfiguration GetTimeClockConfiguration()
        {
            return _configurationManager.GetTimeclockConfiguration();
        }

        public PunchRoundingType GetPunchRoundingType()
        {
            return _configurationManager.GetPunchRoundingType();
        }

        public DateTime UpdateTeamsCache(Guid deviceId, Guid userId, Teams teams)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;

            try
            {
                Log.DebugFormat("UpdateTeamsCache called deviceId={0} userId={1} Team TimeStamp={2}", deviceId, userId, teams.TimeStamp);

                _cacheManager.UpdateTeamCache(deviceId, userId, teams);
                retVal = this.GetCacheTimeStamp(CacheMemberType.Teams);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("UpdateTeamsCache error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedTeamsTimestamp()
        {
            return this.GetCacheTimeStamp(CacheMemberType.Teams);
        }

        public Teams GetPublishedTeams(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.Teams.CacheData;
        }

        public DateTime UpdateLaborSchedulesCache(LaborSchedules laborschedules)
        {
            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;

            try
            {
                _cacheManager.UpdateLaborScheduleCache(laborschedules);
                retVal = this.GetCacheTimeStamp(CacheMemberType.LaborSchedules);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("UpdateLaborSchedulesCache error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedLaborSchedulesTimestamp()
        {
            return this.GetCacheTimeStamp(CacheMemberType.LaborSchedules);
        }

        public LaborSchedules GetPublishedLaborSchedules()
        {
            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.LaborSchedules.CacheData;
        }

        public DateTime UpdateCALSAVOJsonCache(MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO CALSAVOJson)
        {
            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;
            try
            {
                _cacheManager.UpdateCALSAVOJsonCache(CALSAVOJson);
                retVal = this.GetCacheTimeStamp(CacheMemberType.CALSAVOJsonCache);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("UpdateCALSAVOJsonCache error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedCALSAVOJsonTimestamp()
        {
            return this.GetCacheTimeStamp(CacheMemberType.CALSAVOJsonCache);
        }

        public Dictionary<Guid, List<Guid>> GetLocationIdsByAreaId()
        {
            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            var ret = new System.Collections.Concurrent.ConcurrentDictionary<Guid, List<Guid>>();

            var allAreas = _cacheManager.CALSAVOJson.CacheData.Areas.Select(a => a.AreaId).ToList();
            Parallel.ForEach(allAreas, area => ret.TryAdd(area, _cacheManager.CALSAVOJson.CacheData.Locations.Where(l => l.AreaId == area).Select(l => l.LocationId)?.ToList()));

            return ret.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public DateTime UpdateDrawerAssignmentsCache(Guid deviceId, Guid userId, DrawerAssignments drawerAssignments)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            DateTime retVal = DateTime.MinValue;

            try
            {
                Log.DebugFormat("UpdateDrawerAssignmentsCache called deviceId={0} userId={1} Drawer Assignment TimeStamp={2}", deviceId, userId, drawerAssignments.TimeStamp);

                Log.DebugFormat("UpdateDrawerAssignmentsCache: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(drawerAssignments.DeviceDrawers));
                if (!drawerAssignments.DeviceDrawers.Any(dd => dd.CashDrawers.Any()))
                {
                    Log.WarnFormat("Empty cash drawer detected, something really wrong occured: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(drawerAssignments.DeviceDrawers));
                }

                _cacheManager.UpdateDrawerAssignmentCache(deviceId, drawerAssignments);
                retVal = this.GetCacheTimeStamp(CacheMemberType.DrawerAssignments);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("UpdateDrawerAssignmentsCache error {0}", ex);
                throw;
            }

            return retVal;
        }

        public DateTime GetPublishedDrawerAssignmentsTimestamp()
        {
            return this.GetCacheTimeStamp(CacheMemberType.DrawerAssignments);
        }

        public DrawerAssignments GetPublishedDrawerAssignments(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!_cacheManager.CacheReadableState)
            {
                throw new FaultException<RenrotecCacheDataNotAvailableException>(new RenrotecCacheDataNotAvailableException(CommonResource.cache_data_unavailable),
                                                                             CommonResource.faultreason_CacheNotAvailable);
            }

            return _cacheManager.DrawerAssignments.CacheData;
        }

        public string GetDispatchToken(Guid userId)
        {
            Log.DebugFormat("GetDispatchToken called for userId={0}", userId);
            return _configurationManager.GetDispatchToken(userId);
        }

        #region WCF Methods

        #region Private Methods

        private OpenState GetOpenState(OverrideState overrideState)
        {
            // We need to test the open state against the business's wallclock.
            var dow = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().DayOfWeek;
            var siteHour = ApplicationSettings.ServerSite.SiteHours.FirstOrDefault(sh => sh.DayOfWeek == (Int16)dow);

            var retVal = new OpenState() { OverrideState = overrideState };
            var timeOfDay = DateTime.Now.TimeOfDay;
            switch (retVal.OverrideState)
            {
                case OverrideState.ForceOpen:
                case OverrideState.Open:
                    retVal.IsOpen = true;
                    break;

                case OverrideState.ForceClosed:
                case OverrideState.Closed:
                    retVal.IsOpen = false;
                    break;

                case OverrideState.Auto:
                default:
                    retVal.IsOpen = ((siteHour != null) && (timeOfDay >= siteHour.StartTime.TimeOfDay && timeOfDay <= siteHour.EndTime.TimeOfDay));
                    break;
            }

            return retVal;
        }

        private DateTime GetCacheTimeStamp(CacheMemberType type)
        {
            DateTime retVal;
            try
            {
                retVal = _cacheManager.GetTimeStamp(type);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                retVal = DateTime.MinValue;
            }

            return retVal;
        }

        private bool TimeClockIsEnabled()
        {
            ITimeClockManager ignored;
            return this._timeClockFactory.TryGetTimeClockManager(out ignored);
        }

        #endregion

        [Obsolete("Obsolete method")]
        public bool AddUpdateMenu(Menu menu)
        {
            Log.Warn("Obsolete method called.");
            return this._configurationManager.AddUpdateMenu(menu);
        }

        public string GetSessionManagerXml()
        {
            return ObjUtils.GetXmlString((SessionManager)_sessionManager);
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaToMenu(MenuMediaItem MenuMediaItem)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaToMenu(MenuMediaItem);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool RemoveMediaFromMenu(Guid MenuMediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaFromMenu(MenuMediaItemId);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaToComponent(ComponentMediaItem componentMediaItem)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaToComponent(componentMediaItem);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool RemoveMediaFromComponent(Guid componentMediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaFromComponent(componentMediaItemId);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaToComponentCategory(ComponentCategoryMediaItem ComponentCategoryMediaItem)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaToComponentCategory(ComponentCategoryMediaItem);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool RemoveMediaFromComponentCategory(Guid ComponentCategoryMediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaFromComponentCategory(ComponentCategoryMediaItemId);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaToMenuItem(MenuItemMediaItem menuItemMediaItem)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaToMenuItem(menuItemMediaItem);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool RemoveMediaFromMenuItem(Guid menuItemMediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaFromMenuItem(menuItemMediaItemId);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaToMenuItemCategory(MenuItemCategoryMediaItem menuItemCategoryMediaItem)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaToMenuItemCategory(menuItemCategoryMediaItem);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool RemoveMediaFromMenuItemCategory(Guid menuItemCategoryMediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaFromMenuItemCategory(menuItemCategoryMediaItemId);
            return true;
        }

        #region Media Tags
        [Obsolete("Obsolete method")]
        public bool SaveMediaItemTag(MediaItemTag mediaItemTag)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaItemTag(mediaItemTag);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool DeleteMediaItemTag(Guid mediaItemTagId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaItemTag(mediaItemTagId);
            return true;
        }
        #endregion

        #region Media Display Type
        [Obsolete("Obsolete method")]
        public List<MediaDisplayType> GetMediaDisplayTypes()
        {
            Log.Warn("Obsolete method called.");
            return this._configurationManager.GetMediaDisplayTypes();
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaDisplayType(MediaDisplayType mediaDisplayType)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaDisplayType(mediaDisplayType);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool DeleteMediaDisplayType(Guid mediaDisplayTypeId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaDisplayType(mediaDisplayTypeId);
            return true;
        }
        #endregion

        #region Media Type
        [Obsolete("Obsolete method")]
        public List<MediaType> GetMediaTypes()
        {
            Log.Warn("Obsolete method called.");
            return this._configurationManager.GetMediaTypes();
        }

        [Obsolete("Obsolete method")]
        public bool SaveMediaType(MediaType mediaType)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.SaveMediaType(mediaType);
            return true;
        }

        [Obsolete("Obsolete method")]
        public bool DeleteMediaType(Guid mediaTypeId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.RemoveMediaType(mediaTypeId);
            return true;
        }
        #endregion

        #region Media

        [Obsolete("Obsolete method")]
        public bool SaveMedia(MediaItem mediaItem, Byte[] imageData)
        {
            Log.Warn("Obsolete method called.");
            return this._configurationManager.SaveMedia(mediaItem, imageData);
        }

        [Obsolete("Obsolete method")]
        public bool DeleteMedia(Guid mediaItemId)
        {
            Log.Warn("Obsolete method called.");
            this._configurationManager.DeleteMedia(mediaItemId);
            return true;
        }

        #endregion

        #endregion Media

        #endregion
    }
}
