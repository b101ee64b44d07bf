namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    using MELVAVEL.DAL.Infrastructure.DatabaseContext;
    using MELVAVEL.DAL.Infrastructure.DataAccessors;
    using System;
using System.Linq;
using MELVAVEL.Common;
    using MELVAVEL.DAL.Models;
    using log4net;
    using StackExchange.Profiling;

    /// <summary>
    /// Site JSON Service file:
    /// The business logic goes here... 
    ///     it does not know about endpoints nor about the structure of the recipient data. 
    ///     Ideally any business logic being done should be done here and not anywhere else...
    /// </summary>
    public partial class SiteJSONAdapter : IDeployAdapter<string>
    {

        #region Properties and Fields
        /// <summary>
        /// Not used by the members shown here. It is a public settable property, so any caller may
        /// set or overwrite it.
        /// </summary>
        public Guid DeploymentMetricId { get; set; }
        /// <summary>
        /// Shared by every DAL these properties hand out. It is not disposed here, so its lifetime
        /// stays with whoever passed it in.
        /// </summary>
        private MelvavelContext _melvavelContext;

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private LocationTypeDal ContextLocationTypeDal
        {
            get
            {
                // A new DAL object is built on every read of this property; only the context is
                // shared. Cache the result in a local when several calls need the same DAL.
                var locationTypeDal = new LocationTypeDal();

                // With no shared context (parameterless constructor) the DAL keeps the context it
                // was built with. Entities read through two such DALs then belong to different
                // contexts and cannot be related to each other in one save.
                if (_melvavelContext != null)
                {
                    locationTypeDal.DataContext = _melvavelContext;
                }
                // Applies to whichever context the DAL ends up with, the shared one or its own.
                // Because the shared context is one object, every getter turns change detection
                // off on it again, so turning it back on for writes here would be undone by the
                // next DAL request.
                locationTypeDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return locationTypeDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private SiteDal ContextSiteDal
        {
            get
            {
                var siteDal = new SiteDal();

                if (_melvavelContext != null)
                {
                    siteDal.DataContext = _melvavelContext;
                }
                siteDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return siteDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private MenuItemDal ContextMenuItemDal
        {
            get
            {
                var menuItemDal = new MenuItemDal();

                if (_melvavelContext != null)
                {
                    menuItemDal.DataContext = _melvavelContext;
                }
                menuItemDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return menuItemDal;
            }
        }

        /// <summary>
        /// Same pattern as the properties above: a fresh DAL per read, bound to the shared context
        /// when one was given, with change tracking off.
        /// </summary>
        private PaymentOptionDal poDal
        {
            get
            {
                var dal = new PaymentOptionDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                // Turning off automatic change detection speeds up bulk reads. Entities modified
                // through this context may then go unsaved unless changes are detected explicitly
                // before saving.
                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        private PromoItemDal piDal
        {
            get
            {
                var dal = new PromoItemDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        private ConvenienceCenterCategoryDal cccDal
        {
            get
            {
                var dal = new ConvenienceCenterCategoryDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        private PromoMenuItemTriggersDal triggerDal
        {
            get
            {
                var dal = new PromoMenuItemTriggersDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        private PrinterDal pDal
        {
            get
            {
                var dal = new PrinterDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        private ProgramDal prDal
        {
            get
            {
                var dal = new ProgramDal();
                if (_melvavelContext != null)
                {
                    dal.DataContext = _melvavelContext;
                }

                dal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return dal;
            }
        }

        /// <summary>
        /// Hands out the same kind of DAL as ContextMenuItemDal, with the same context and
        /// settings, so either one can be used.
        /// </summary>
        private MenuItemDal miDal
        {
            get
            {
                var mDal = new MenuItemDal();
                if (_melvavelContext != null)
                {
                    mDal.DataContext = _melvavelContext;
                }

                mDal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                return mDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private UIFontSettingDal ContextUIFontSettingDal
        {
            get
            {
                var uiFontSettingDal = new UIFontSettingDal();

                if (_melvavelContext != null)
                {
                    uiFontSettingDal.DataContext = _melvavelContext;
                }
                uiFontSettingDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return uiFontSettingDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private UIColorSettingDal ContextUIColorSettingDal
        {
            get
            {
                var uiColorSettingDal = new UIColorSettingDal();

                if (_melvavelContext != null)
                {
                    uiColorSettingDal.DataContext = _melvavelContext;
                }
                uiColorSettingDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return uiColorSettingDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private UIMarginSettingDal ContextUIMarginSettingDal
        {
            get
            {
                var uiMarginSettingDal = new UIMarginSettingDal();

                if (_melvavelContext != null)
                {
                    uiMarginSettingDal.DataContext = _melvavelContext;
                }
                uiMarginSettingDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return uiMarginSettingDal;
            }
        }

        /// <summary>
        /// Provides an X-formed DAL object based on the context set in the class.
        /// </summary>
        private UIDimensionSettingDal ContextUIDimensionSettingDal
        {
            get
            {
                var uiDimensionSettingDal = new UIDimensionSettingDal();

                if (_melvavelContext != null)
                {
                    uiDimensionSettingDal.DataContext = _melvavelContext;
                }
                uiDimensionSettingDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                return uiDimensionSettingDal;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the shared context null, so every DAL property falls back to the DAL's own
        /// context.
        /// </summary>
        public SiteJSONAdapter()
        {

        }

        /// <summary>
        /// Creates the adapter so that the DALs it hands out reuse the given database context.
        /// </summary>
        /// <param name="melvavelContext">The EF6 DatabaseContext that must be reused from the controller</param>
        public SiteJSONAdapter(MelvavelContext melvavelContext)
        {
            // Stored without a null check. A null here behaves exactly like the parameterless
            // constructor, so each DAL falls back to its own context.
            _melvavelContext = melvavelContext;
        }

        #endregion

    }
}
