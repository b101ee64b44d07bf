/*
 * Tests RenrotecAdapter's JSON and CALSAVO content built from the MELVAVEL host context. xUnit
 * creates the class once per test, so each test gets a new MelvavelContext and RenrotecAdapter and
 * its own account and site, written in the constructor. The helpers build the host rows a
 * publication reads: Item gives a menu item one pricing level, Lunch puts items in one category of
 * one menu, and ServeAllDayInADiningRoom ties that menu to an area of the site. Publish wraps one
 * key and its ids in the dictionary CreateJsonContent takes; for site data the key is the account
 * and the id the site, for the other kinds the key is the site. The last two tests reach into
 * CALSAVOAdapter by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Deployment;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Sites;
using Melvavel.RenrotecAdapter_v_1_0;
using Melvavel.RenrotecAdapter_v_1_0.Adapters;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 003's cloud publisher as the MELVAVEL back office (its stand-in in stubs/MELVAVEL.*) calls it:
    /// each test fills the host with an account and site of its own and publishes one kind of data.
    /// The cloud SQL Server that App.config names (this machine) does not run here.
    /// </summary>
    public class CloudPublisherTests
    {
        /// <summary>
        /// Created anew for each test, since xUnit builds a new class instance per test.
        /// </summary>
        private readonly MelvavelContext _db = new MelvavelContext();
        private readonly RenrotecAdapter _adapter = new RenrotecAdapter();
        private readonly Account _account;
        private readonly Site _site;

        /// <summary>
        /// Add returns the entity it is given, so _account and _site hold the tracked rows; the
        /// site carries both AccountId and the Account object.
        /// </summary>
        public CloudPublisherTests()
        {
            _account = _db.Accounts.Add(new Account { AccountId = Guid.NewGuid(), Name = "Harbor Grill Group" });
            _site = _db.Sites.Add(new Site { SiteId = Guid.NewGuid(), AccountId = _account.AccountId, Account = _account, Name = "Downtown", ConceptId = Guid.NewGuid() });
        }

        /// <summary>
        /// Builds a one-entry dictionary from the key to the ids, e.g. Publish(UserData, siteId, a,
        /// b) sends { siteId: [a, b] } for the test's account and kind.
        /// </summary>
        private string Publish(PublishNotificationTypes type, Guid key, params Guid[] ids)
        {
            return _adapter.CreateJsonContent(new Dictionary<Guid, List<Guid>> { { key, ids.ToList() } }, _account.AccountId, type);
        }

        private MenuItem Item(string name, double price)
        {
            // Each item gets exactly one pricing level, named like the item and holding its price,
            // joined by a junction that carries both the level's id and the level object.
            var item = _db.MenuItems.Add(new MenuItem { MenuItemId = Guid.NewGuid(), AccountId = _account.AccountId, Name = name, IsActive = true, MenuItemType = new MenuItemType { ExternalCode = 1 } });
            var level = new PricingLevel { PricingLevelId = Guid.NewGuid(), Name = name, Price = price };
            item.PricingLevelJunctions.Add(new PricingLevelJunction { PricingLevelJunctionId = Guid.NewGuid(), MenuItemId = item.MenuItemId, PricingLevelId = level.PricingLevelId, PricingLevel = level });
            return item;
        }

        /// <summary>The menu Lunch with the category Mains holding the items.</summary>
        private Menu Lunch(params MenuItem[] items)
        {
            var category = _db.MenuItemCategories.Add(new MenuItemCategory { MenuItemCategoryId = Guid.NewGuid(), AccountId = _account.AccountId, Name = "Mains" });
            // DisplayOrder is computed before the Add, so the first item gets 1 and the second 2,
            // following the argument order the MenuData test expects back.
            foreach (var item in items)
                category.MenuItemCategoryItems.Add(_db.MenuItemCategoryItems.Add(new MenuItemCategoryItem { MenuItemCategoryId = category.MenuItemCategoryId, MenuItemId = item.MenuItemId, MenuItem = item, DisplayOrder = category.MenuItemCategoryItems.Count + 1 }));
            var menu = _db.Menus.Add(new Menu { MenuId = Guid.NewGuid(), AccountId = _account.AccountId, Name = "Lunch" });
            // The menu-category link goes into both the host set and the menu's own collection.
            menu.MenuMenuCategories.Add(_db.MenuMenuCategories.Add(new MenuMenuCategory { MenuId = menu.MenuId, MenuItemCategoryId = category.MenuItemCategoryId, MenuItemCategory = category }));
            return menu;
        }

        /// <summary>The site's area Dining room, serving the menu all day.</summary>
        private void ServeAllDayInADiningRoom(Menu menu)
        {
            var area = _db.Areas.Add(new Area { AreaId = Guid.NewGuid(), AccountId = _account.AccountId, Name = "Dining room" });
            // The one AreaSite object is placed in both the area's and the site's collections, so
            // each side reaches the other.
            area.AreaSites.Add(new AreaSite { AreaId = area.AreaId, SiteId = _site.SiteId, Area = area });
            _site.AreaSites.Add(area.AreaSites.Single());
            var allDay = _db.DayParts.Add(new DayPart { DayPartId = Guid.NewGuid(), Name = "All day", DOW = 127 });
            // The menu is served in the area only through this AreaDayPartMenu row pairing the
            // area, the day part and the menu.
            area.AreaDayPartMenus.Add(_db.AreaDayPartMenus.Add(new AreaDayPartMenu { AreaDayPartMenuId = Guid.NewGuid(), AreaId = area.AreaId, DayPartId = allDay.DayPartId, MenuId = menu.MenuId, DayPart = allDay, Menu = menu }));
        }

        [Fact]
        public void MenuData_HoldsTheMenuItsCategoryAndEachItemWithItsPrice()
        {
            // Burger then Fries, so the published names and prices are expected in that order.
            var menu = Lunch(Item("Burger", 8.50), Item("Fries", 3.25));

            // Here the key is the site and the id is the menu; the result is a JSON array with one
            // menu.
            var menus = JArray.Parse(Publish(PublishNotificationTypes.MenuData, _site.SiteId, menu.MenuId));

            Assert.Equal(menu.MenuId, (Guid)menus.Single()["MenuId"]);
            Assert.Equal("Lunch", (string)menus[0]["Name"]);
            var items = menus[0]["MenuItemCategories"].Single()["MenuItems"];
            Assert.Equal(new[] { "Burger", "Fries" }, items.Select(i => (string)i["Name"]));
            // Each item's price is read through its single junction to its pricing level, giving
            // the prices Item was called with.
            Assert.Equal(new[] { 8.50, 3.25 }, items.Select(i => (double)i["PricingLevelJunctions"].Single()["PricingLevel"]["Price"]));
        }

        [Fact]
        public void UserData_HoldsEachUserWithTheSitesKeyCodeAndItsJobRate_AndRefusesAUserWithoutKeyCode()
        {
            // Each tuple is name, key code, job name and rate; the key code sits on the user's
            // SiteUser row for this site and the rate on a UserJobRate with its Job.
            var users = new[] { ("Ann", "1111", "Server", 9.75m), ("Bob", "2222", "Cook", 14m) }.Select(u =>
            {
                var user = _db.Users.Add(new User { UserId = Guid.NewGuid(), AccountId = _account.AccountId, UserName = u.Item1.ToLower(), Nickname = u.Item1, FullName = u.Item1 + " Smith" });
                user.SiteUsers.Add(new SiteUser { SiteId = _site.SiteId, UserId = user.UserId, KeyCode = u.Item2, AssignedSite = true });
                user.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = user.UserId, Rate = u.Item4, IsActive = true, Job = new Job { JobId = Guid.NewGuid(), Name = u.Item3 } });
                return user;
            }).ToList();

            var json = JArray.Parse(Publish(PublishNotificationTypes.UserData, _site.SiteId, users.Select(u => u.UserId).ToArray()));

            Assert.Equal(users.Select(u => u.UserId), json.Select(u => (Guid)u["UserId"]));
            // The published UserName equals the capitalised value given as Nickname, not the
            // lower-cased UserName set above.
            Assert.Equal(new[] { "Ann", "Bob" }, json.Select(u => (string)u["UserName"]));
            Assert.Equal(new[] { "1111", "2222" }, json.Select(u => (string)u["KeyCode"]));
            Assert.Equal(new[] { "Server", "Cook" }, json.Select(u => (string)u["UserJobRates"].Single()["Jobs"]["Name"]));
            Assert.Equal(new[] { 9.75m, 14m }, json.Select(u => (decimal)u["UserJobRates"].Single()["Rate"]));

            // Clearing the second user's key code on the tracked SiteUser makes the next publish
            // throw InvalidOperationException whose message holds that user's full name.
            users[1].SiteUsers.Single().KeyCode = null;
            var error = Assert.Throws<InvalidOperationException>(() => Publish(PublishNotificationTypes.UserData, _site.SiteId, users.Select(u => u.UserId).ToArray()));
            Assert.Contains("Bob Smith", error.Message);
        }

        /// <summary>
        /// Both site adapters read the site's areas, menus and items from the host and select the
        /// prices with raw SQL through the cloud's site pricing functions: the DataStreamGP58 toggle
        /// picks which one runs (off: the site's hours for tap; on: its own hours).
        /// </summary>
        [Fact]
        public void SiteData_HoldsTheSitesMenuItemsAndTheirPrices_FromTheAdapterTheToggleNames()
        {
            // Adds a LocationType row only for enum names not yet present, so no name gets a
            // second row when the host already holds some.
            foreach (var name in Enum.GetNames(typeof(LocationTypes)).Where(n => !_db.LocationTypes.Any(t => t.EnumName == n)))
                _db.LocationTypes.Add(new LocationType { LocationTypeId = Guid.NewGuid(), EnumName = name });
            // The DataStreamGP58 toggle is reused when present and created otherwise; the account
            // has no AccountFeatureToggle for it yet, so the first publish runs with the toggle
            // off.
            var toggle = _db.FeatureToggles.FirstOrDefault(t => t.FeatureCode == Feature.DataStreamGP58)
                ?? _db.FeatureToggles.Add(new FeatureToggle { FeatureToggleId = Guid.NewGuid(), FeatureCode = Feature.DataStreamGP58 });
            var menu = Lunch(Item("Burger", 8.50), Item("Fries", 3.25));
            ServeAllDayInADiningRoom(menu);
            _site.SiteHours.Add(new SiteHour { SiteHourId = Guid.NewGuid(), SiteId = _site.SiteId, OperationId = OperationType.Site, StartTime = TimeSpan.FromHours(7), EndTime = TimeSpan.FromHours(23) });

            // Order matters: off is built before the account toggle row exists, on after it; both
            // use the account as key and the site as the one id.
            var off = JObject.Parse(Publish(PublishNotificationTypes.SiteData, _account.AccountId, _site.SiteId))["RenrotecMenuConfiguration"];
            _db.AccountFeatureToggles.Add(new AccountFeatureToggle { FeatureToggleId = toggle.FeatureToggleId, AccountId = _account.AccountId });
            var on = JObject.Parse(Publish(PublishNotificationTypes.SiteData, _account.AccountId, _site.SiteId))["RenrotecMenuConfiguration"];

            foreach (var json in new[] { off, on })
            {
                Assert.Equal(_site.SiteId, (Guid)json["SiteDefinitions"]["SiteId"]);
                var data = json["DataDefinitions"];
                Assert.Equal("Lunch", (string)data["Menus"]["Menu"].Single()["Name"]);
                // Prices are indexed by pricing level id, and each item's price is found through
                // the one level id it names, e.g. the Burger entry maps to 8.50.
                var prices = data["PricingLevels"]["PricingLevel"].ToDictionary(p => (Guid)p["PricingLevelId"], p => (double)p["Price"]);
                var items = data["MenuItems"]["MenuItem"].ToDictionary(i => (string)i["Name"], i => prices[(Guid)i["PricingLevels"]["PricingLevel"].Single()["PricingLevelId"]]);
                Assert.Equal(new Dictionary<string, double> { { "Burger", 8.50 }, { "Fries", 3.25 } }, items);
                // Two prices, one level per item, so the output holds no other levels.
                Assert.Equal(2, prices.Count);
            }
            // Only the toggle-on output carries the site hour added above, starting at seven.
            Assert.Empty(off["SiteDefinitions"]["SiteHours"]);
            Assert.Equal("07:00:00", (string)on["SiteDefinitions"]["SiteHours"].Single()["StartTime"]);
        }

        /// <summary>
        /// With the DataStreamGP58 toggle off (SiteJSONAdapter), an item related to a menu item is
        /// added to the site's items once, and a related item already on the menu is not repeated.
        /// </summary>
        [Fact]
        public void SiteData_AddsEachRelatedItemOnce()
        {
            foreach (var name in Enum.GetNames(typeof(LocationTypes)).Where(n => !_db.LocationTypes.Any(t => t.EnumName == n)))
                _db.LocationTypes.Add(new LocationType { LocationTypeId = Guid.NewGuid(), EnumName = name });
            MenuItem burger = Item("Burger", 8.50), fries = Item("Fries", 3.25), shake = Item("Shake", 4.75);
            // Fries and Shake are both related to Burger; Fries is also on the menu, Shake is not.
            foreach (var related in new[] { fries, shake })
                burger.RelatedMenuItems.Add(new MenuItemRelatedMenuItem { AssociatedMenuItemId = related.MenuItemId, RelatedMenuItemId = burger.MenuItemId, IsActive = true, AssociatedMenuItem = related, RelatedMenuItem = burger, Associated_RelatedMenuItem = new AssociatedRelatedMenuItem { Type = (short)AssociatedRelatedMenuItemType.Relation } });
            var menu = Lunch(burger, fries);
            ServeAllDayInADiningRoom(menu);

            var json = JObject.Parse(Publish(PublishNotificationTypes.SiteData, _account.AccountId, _site.SiteId))["RenrotecMenuConfiguration"];

            // Sorting makes the check order-free: Fries appears once though it is both on the menu
            // and related, and Shake appears through the relation alone.
            Assert.Equal(new[] { "Burger", "Fries", "Shake" }, json["DataDefinitions"]["MenuItems"]["MenuItem"].Select(i => (string)i["Name"]).OrderBy(n => n));
        }

        /// <summary>With the DataStreamGP58 toggle off (SiteJSONAdapter), an item carries the adjustment reasons it excludes.</summary>
        [Fact]
        public void SiteData_GivesAnItemItsAdjustmentExclusions()
        {
            foreach (var name in Enum.GetNames(typeof(LocationTypes)).Where(n => !_db.LocationTypes.Any(t => t.EnumName == n)))
                _db.LocationTypes.Add(new LocationType { LocationTypeId = Guid.NewGuid(), EnumName = name });
            var burger = Item("Burger", 8.50);
            var menu = Lunch(burger);
            var reasonId = Guid.NewGuid();
            // The exclusion links the burger to a reason id no other row uses, so the item's
            // AdjustmentExclusions must hold that id alone.
            _db.AdjustmentMenuItemExclusions.Add(new MELVAVEL.DAL.Models.MenuItems.AdjustmentMenuItemExclusion { MenuItemId = burger.MenuItemId, AdjustmentReasonId = reasonId, MenuItem = burger });
            ServeAllDayInADiningRoom(menu);

            var json = JObject.Parse(Publish(PublishNotificationTypes.SiteData, _account.AccountId, _site.SiteId))["RenrotecMenuConfiguration"];

            Assert.Equal(reasonId, (Guid)json["DataDefinitions"]["MenuItems"]["MenuItem"].Single()["AdjustmentExclusions"].Single());
        }

        [Fact]
        public void DeviceData_HoldsTheDeviceAndTheScaleOfItsSite()
        {
            // The scale belongs to the site and the device names it by ScaleId; the device joins
            // the site through a SiteDevice row.
            var scale = _db.Scales.Add(new Scale { ScaleId = Guid.NewGuid(), SiteId = _site.SiteId, Name = "Deli scale" });
            var device = _db.Devices.Add(new Device { DeviceId = Guid.NewGuid(), Name = "Front Till", ScaleId = scale.ScaleId });
            device.SiteDevices.Add(new SiteDevice { SiteId = _site.SiteId, DeviceId = device.DeviceId });

            var json = JArray.Parse(Publish(PublishNotificationTypes.DeviceData, _site.SiteId, device.DeviceId)).Single();

            Assert.Equal(device.DeviceId, (Guid)json["DeviceId"]);
            Assert.Equal("Front Till", (string)json["Name"]);
            // The device's JSON holds its Scale as a nested object, checked by its id.
            Assert.Equal(scale.ScaleId, (Guid)json["Scale"]["ScaleId"]);
        }

        /// <summary>Devices of two sites published together each keep the scale of their own site.</summary>
        [Fact]
        public void DeviceData_KeepsEachDevicesScale_WhenDevicesOfTwoSitesArePublishedTogether()
        {
            // A second site of the same account and concept; each site gets its own device and
            // scale below.
            var uptown = _db.Sites.Add(new Site { SiteId = Guid.NewGuid(), AccountId = _account.AccountId, Account = _account, Name = "Uptown", ConceptId = _site.ConceptId });
            var devices = new[] { (_site, "Front Till", "Deli scale"), (uptown, "Back Till", "Produce scale") }.Select(d =>
            {
                var scale = _db.Scales.Add(new Scale { ScaleId = Guid.NewGuid(), SiteId = d.Item1.SiteId, Name = d.Item3 });
                var device = _db.Devices.Add(new Device { DeviceId = Guid.NewGuid(), Name = d.Item2, ScaleId = scale.ScaleId });
                device.SiteDevices.Add(new SiteDevice { SiteId = d.Item1.SiteId, DeviceId = device.DeviceId });
                return device;
            }).ToList();

            // Two dictionary entries, one per site with its one device, published in a single
            // call.
            var json = JArray.Parse(_adapter.CreateJsonContent(new Dictionary<Guid, List<Guid>> { { _site.SiteId, new List<Guid> { devices[0].DeviceId } }, { uptown.SiteId, new List<Guid> { devices[1].DeviceId } } }, _account.AccountId, PublishNotificationTypes.DeviceData));

            // Each device is looked up by its id in the output, so the check does not depend on
            // output order.
            Assert.Equal(devices.Select(d => d.ScaleId), devices.Select(d => (Guid?)json.Single(j => (Guid)j["DeviceId"] == d.DeviceId)["Scale"]["ScaleId"]));
        }

        [Fact]
        public void CustomUIWebJson_HoldsTheConceptsFontsAndColors()
        {
            // A concept id of its own, not the site's, so only the font and color added here can
            // match.
            var conceptId = Guid.NewGuid();
            _db.UIFontSettings.Add(new UIFontSetting { UIFontSettingId = Guid.NewGuid(), ConceptId = conceptId, DisplayName = "Heading", Font = "Georgia" });
            _db.UIColorSettings.Add(new UIColorSetting { UIColorSettingId = Guid.NewGuid(), ConceptId = conceptId, DisplayName = "Background", Color = "#003366" });

            // Called with an empty id list and the concept id; the output is a JSON object with
            // Fonts and Colors arrays.
            var json = JObject.Parse(_adapter.CreateCustomUIWebJsonContent(new List<Guid>(), conceptId, PublishNotificationTypes.SiteData));

            Assert.Equal("Georgia", (string)json["Fonts"].Single()["Font"]);
            Assert.Equal("#003366", (string)json["Colors"].Single()["Color"]);
        }

        /// <summary>
        /// The CALSAVO file is created in C:\temp\dataqueue (under Mono a folder of the working
        /// directory so named) and the populators run in their [DependsOn] order: the first one's
        /// read of the cloud SQL Server ends it.
        /// </summary>
        [Fact]
        public void CalsavoContent_BuildsTheSiteFile_UpToTheFirstReadOfTheCloudDatabase()
        {
            // The folder has to exist before the adapter creates the CALSAVO file in it.
            Directory.CreateDirectory(@"C:\temp\dataqueue");
            _db.SitesCodeGenerated.Add(new SiteCodeGenerated { SiteId = _site.SiteId, IsCodeGenerated = true });

            // ThrowsAny accepts any exception type; IsType below then requires exactly
            // SqlException.
            var error = Assert.ThrowsAny<Exception>(() => _adapter.CreateCalsavoContent(new List<Guid> { _site.SiteId }, _site.SiteId, PublishNotificationTypes.SiteData));

            Assert.IsType<SqlException>(error);
            // The stack trace puts the failure inside TablePopulator.Populate, so the file was
            // created and population had begun.
            Assert.Contains("TablePopulator.Populate", error.StackTrace);
        }

        /// <summary>
        /// SQL Server Compact refuses a foreign key to a table that does not exist yet, so in the
        /// order CALSAVOAdapter runs its populators each table must come after the tables its
        /// foreign keys name.
        /// </summary>
        [Fact]
        public void CalsavoTableOrder_CreatesEachTableAfterTheTablesItsForeignKeysName()
        {
            // CreateTablePopulationList is private, so reflection reads the populators in the
            // order the adapter runs them.
            var order = (IEnumerable<object>)typeof(CALSAVOAdapter).GetMethod("CreateTablePopulationList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CALSAVOAdapter("Server=localhost"), null);
            // A new, uniquely named SQL Server Compact file in the temp folder, so each run starts
            // with no tables.
            var connectionString = string.Format("DataSource=\"{0}\";", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".calsavo"));
            new SqlCeEngine(connectionString).CreateDatabase();

            var missing = new List<string>();
            using (var calsavo = new SqlCeConnection(connectionString))
            {
                calsavo.Open();
                foreach (var populator in order)
                {
                    var command = calsavo.CreateCommand();
                    // CREATE_SQL is a non-public property of each populator; its table is created
                    // before its foreign keys are checked, so a key to its own table counts as
                    // present.
                    command.CommandText = (string)populator.GetType().GetProperty("CREATE_SQL", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(populator);
                    command.ExecuteNonQuery();
                    // Selects the distinct tables the new table's foreign keys name that
                    // INFORMATION_SCHEMA.TABLES does not list yet, comparing names without case.
                    command.CommandText = "SELECT DISTINCT [table] FROM pragma_foreign_key_list(@name) WHERE [table] COLLATE NOCASE NOT IN (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES)";
                    command.Parameters.AddWithValue("@name", (string)populator.GetType().GetMethod("GetTableName").Invoke(populator, null));
                    // Each missing target is recorded as the populator type name and the table, so
                    // a populator whose key names a table created later adds one entry.
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            missing.Add(populator.GetType().Name + " -> " + reader.GetString(0));
                }
            }

            // Empty means every table came after all the tables its keys name.
            Assert.Empty(missing);
        }
    }
}
