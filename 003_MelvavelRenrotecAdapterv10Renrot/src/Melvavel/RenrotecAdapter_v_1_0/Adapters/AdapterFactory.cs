/*
 * Static factories pick the deploy adapter for a kind of publish notification.
 * CreateJSONAdapterFactory returns a string adapter for menu, user, site or device data, using the
 * account's feature toggle to choose between two site adapters. CreateFileInfoAdapterFactory
 * returns the CALSAVO adapter for site data only. Both return null for any other notification
 * type, so callers must check the result.
 */
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Deployment;
using MELVAVEL.DAL;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models;
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public class AdapterFactory
    {
        public static IDeployAdapter<string> CreateJSONAdapterFactory(PublishNotificationTypes publishNotificationType, Guid accountId)
        {
            IDeployAdapter<string> deployAdapter = null;
            switch (publishNotificationType)
            {
                case PublishNotificationTypes.MenuData:
                    // Menu data uses the generic adapter, closed over the menu DAL, the DAL Menu
                    // model and the DTO Menu as output type.
                    deployAdapter = new GenericJSONAdapter<MenuDal, Menu, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.Menu>();
                    break;
                case PublishNotificationTypes.UserData:
                    deployAdapter = new UserJSONAdapter();
                    break;
                case PublishNotificationTypes.SiteData:
                    // accountId is read only here; for other notification types it has no effect.
                    var contextHelper = new ContextHelper();
                    if (contextHelper.IsFeatureToggleEnabled(accountId, Feature.DataStreamGP58))
                        deployAdapter = new NewSiteJSONAdapter();
                    else
                        deployAdapter = new SiteJSONAdapter();
                    break;
                case PublishNotificationTypes.DeviceData:
                    // Among the JSON adapters, only the device adapter is given a database
                    // context, a new one on each call.
                    deployAdapter = new DeviceJSONAdapter(new MelvavelContext());
                    break;

            }
            return deployAdapter;
        }

        public static IDeployAdapter<CreateCALSAVOResponse> CreateFileInfoAdapterFactory(PublishNotificationTypes publishNotificationType)
        {
            IDeployAdapter<CreateCALSAVOResponse> deployAdapter = null;
            switch (publishNotificationType)
            {
                case PublishNotificationTypes.SiteData:
                    // A new context is created here only to read its connection string, which the
                    // CALSAVO adapter receives as text.
                    deployAdapter = new CALSAVOAdapter(new MelvavelContext().Database.Connection.ConnectionString);
                    break;
            }
            return deployAdapter;
        }
    }
}
