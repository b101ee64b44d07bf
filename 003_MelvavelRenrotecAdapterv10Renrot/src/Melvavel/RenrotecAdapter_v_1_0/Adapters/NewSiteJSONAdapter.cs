/*
 * Builds data-access objects for a deploy adapter through private getters, one per entity kind,
 * from sites and menu items to printers and UI settings. Every getter follows the same steps: it
 * creates a fresh DAL, points it at the shared _melvavelContext when that field is set, and then
 * turns off automatic change detection on the DAL's context before returning it. Each read of a
 * getter makes a new DAL, so a caller that needs several operations on one DAL should keep the
 * returned instance rather than read the property again.
 */
using System;
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using MELVAVEL.DAL.Models;
using MELVAVEL.DataIntegration.Common;
using System.Data.Entity;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using System.Data.SqlServerCe;
using QuikGraph;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// This is the shared context for every getter below. While it stays null, each DAL works
        /// against its own context, so entities loaded through one DAL are not tracked by another.
        /// </summary>
        private MelvavelContext _melvavelContext = null;
        public Guid DeploymentMetricId { get; set; }

        #region DAL Context Generators
        /// <summary>
        /// Returns a new LocationTypeDal on every read, and the rest of the region repeats this
        /// body for the other DAL types.
        /// </summary>
        private LocationTypeDal ContextLocationTypeDal
        {
            get
            {
                var Dal = new LocationTypeDal();
                // When _melvavelContext is set, every DAL from these getters works on that one
                // context, so their loaded and attached entities are visible to each other. When
                // it is null, the DAL keeps whatever DataContext its constructor gave it.
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                // When the context is shared, this flag is set on the one context every DAL uses,
                // so it stays off for all of them. With change detection off, Entity Framework
                // does not scan tracked entities during SaveChanges. Edits to an attached entity's
                // properties are then saved only after DetectChanges is called or the entry's
                // state is set explicitly.
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                // The caller owns the returned DAL, and the getter keeps no reference to it.
                return Dal;
            }
        }
        private SiteDal ContextSiteDal
        {
            get
            {
                var Dal = new SiteDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private MenuItemDal ContextMenuItemDal
        {
            get
            {
                var Dal = new MenuItemDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        /// <summary>
        /// Short-named getters such as this one behave exactly like the Context-prefixed ones; only
        /// the property name differs.
        /// </summary>
        private PaymentOptionDal poDal
        {
            get
            {
                var Dal = new PaymentOptionDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private ConvenienceCenterCategoryDal cccDal
        {
            get
            {
                var Dal = new ConvenienceCenterCategoryDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private PrinterDal pDal
        {
            get
            {
                var Dal = new PrinterDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private ProgramDal prDal
        {
            get
            {
                var Dal = new ProgramDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        /// <summary>
        /// The four UI setting getters repeat the same pattern, so font, color, margin and
        /// dimension changes made through them share one context when _melvavelContext is set.
        /// </summary>
        private UIFontSettingDal ContextUIFontSettingDal
        {
            get
            {
                var Dal = new UIFontSettingDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private UIColorSettingDal ContextUIColorSettingDal
        {
            get
            {
                var Dal = new UIColorSettingDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
		private UIMarginSettingDal ContextUIMarginSettingDal
        {
            get
            {
                var Dal = new UIMarginSettingDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        private UIDimensionSettingDal ContextUIDimensionSettingDal
        {
            get
            {
                var Dal = new UIDimensionSettingDal();
                if (_melvavelContext != null)
                    Dal.DataContext = _melvavelContext;
                // As in the other getters, this turns change detection off on the shared context
                // again, which changes nothing once it is already off.
                Dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return Dal;
            }
        }
        #endregion
    }
}
