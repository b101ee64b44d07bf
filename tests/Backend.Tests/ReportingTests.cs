/*
 * Exercises the reporting stack at several depths: in-memory checks, payments and time cards go
 * through the area-sales, adjustment, paidout and labor processors into the DSR, sales and payroll
 * builders, and the tests assert the totals those produce. Other tests store a day's user sessions
 * in the local database the way the daily close does and read them back through the report handler
 * service and the shared aggregate queries. Others render HTML reports from print requests or
 * export CSV files. The second class starts the reporting host as a separate process and drives it
 * over its service client and through the reports window. The static ids are shared, and so is the
 * local database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Core.DTO.Reporting;
using Paidout = CyvoFen.Core.DTO.Reporting.Payments.Paidout;
using Renrotec.Common.Utilities;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.Reports.Classes.Check;
using Renrotec.Reports.Classes.Item;
using Renrotec.Reporting.DistributedServices.ServiceHost;
using Renrotec.Reporting.DistributedServices.ServiceHost.Configuration;
using Renrotec.Reporting.DistributedServices.ServiceHost.DataAccessor;
using Renrotec.Reporting.Domain.Model;
using Xunit;
using DsrBuilder = CyvoFen.Reporting.Domain.ReportBuilder.Dsr;
using LaborBuilder = CyvoFen.Reporting.Domain.ReportBuilder.Labor;
using ReportShared = Renrotec.Reporting.Domain.Model.Aggregates.Shared;
using SalesBuilder = CyvoFen.Reporting.Domain.ReportBuilder.Sales;

namespace Backend.Tests
{
    /// <summary>
    /// Runs without a host process. Some tests build their data in memory; others write it to the
    /// local database, which the stored-session helpers rebuild or upgrade first.
    /// </summary>
    public class ReportingTests
    {
        /// <summary>
        /// Fixed ids shared by the helpers below. The category, area, reason and name dictionaries
        /// in AreaSalesOf and DsrBuilder are keyed by these same values, so a check built from them
        /// lands in the Food category and the Dining area.
        /// </summary>
        private static readonly Guid Food = Guid.NewGuid(), Burger = Guid.NewGuid(), Fries = Guid.NewGuid();
        private static readonly Guid Location = Guid.NewGuid(), Dining = Guid.NewGuid();
        private static readonly Guid DiscountReason = Guid.NewGuid(), VoidReason = Guid.NewGuid();
        private static readonly Guid CashOption = Guid.NewGuid(), CardOption = Guid.NewGuid(), Supplies = Guid.NewGuid();

        /// <summary>
        /// Builds a sales-type order item with a fresh id. The adjustments array becomes the item's
        /// adjustment list, which is empty when none are passed.
        /// </summary>
        private static OrderItem Item(Guid menuItemId, decimal price, decimal quantity, params OrderAdjustment[] adjustments)
        {
            return new OrderItem
            {
                OrderItemId = Guid.NewGuid(), MenuItemId = menuItemId, MenuItemType = MenuItemType.Sales,
                Price = price, Quantity = quantity, OrderItemAdjustments = adjustments.ToList()
            };
        }

        /// <summary>
        /// Every payment built here is an approved purchase, so the processors count it as media.
        /// The tip defaults to zero.
        /// </summary>
        private static Payment Paid(PaymentType type, Guid option, decimal amount, decimal tip = 0m)
        {
            return new Payment
            {
                PaymentId = Guid.NewGuid(), PaymentType = type, PaymentOptionId = option, Amount = amount, TipAmount = tip,
                PaymentStatus = AuthorizationStatus.Approved, TransactionType = TransactionType.Purchase
            };
        }

        /// <summary>
        /// The check is closed at the current time at Location. An open check is made by clearing
        /// CloseDateTime afterwards, as the first DSR test does.
        /// </summary>
        private static Check ClosedCheck(params OrderItem[] items)
        {
            var check = new Check
            {
                CheckId = Guid.NewGuid(), TransactionType = CheckTransactionType.Sale,
                CloseDateTime = DateTimeOffset.Now, SourceLocationId = Location
            };
            check.OrderItems.AddRange(items);
            return check;
        }

        /// <summary>
        /// The lists and maps passed in here are what classify the checks. VoidReason is listed as
        /// a void reason, Food owns Burger and Fries, Dining owns Location, and DiscountReason and
        /// VoidReason are typed as Discount and Void. The filter keeps closed checks only, so an
        /// open check adds nothing to the sales.
        /// </summary>
        private static AreaSales AreaSalesOf(params Check[] checks)
        {
            var areaSales = new AreaSales(new List<Guid> { VoidReason }, new List<Guid>(),
                new Dictionary<Guid, List<Guid>>(),
                new Dictionary<Guid, List<Guid>> { { Food, new List<Guid> { Burger, Fries } } },
                new Dictionary<Guid, List<Guid>> { { Dining, new List<Guid> { Location } } },
                new Dictionary<AdjustmentType, List<Guid>>
                {
                    { AdjustmentType.Discount, new List<Guid> { DiscountReason } },
                    { AdjustmentType.Void, new List<Guid> { VoidReason } }
                },
                CheckFilter.CheckOpenOrClosedFilter.ClosedChecksOnly, new List<Guid>(), false);
            // The session's master check is given the same location as the checks, so the session
            // is attributed to the Dining area.
            var session = new UserSession();
            session.MasterCheck.SourceLocationId = Location;
            session.Checks.AddRange(checks);
            areaSales.ProcessUserSession(session);
            return areaSales;
        }

        /// <summary>
        /// Supplies names for the ids used above: Location becomes "Patio", Food becomes "Food",
        /// and the two payment options become "Cash" and "Visa". The maps this builder has no use
        /// for are shared empty dictionaries.
        /// </summary>
        private static DsrBuilder DsrBuilder()
        {
            var none = new Dictionary<Guid, string>();
            return new DsrBuilder(none, new Dictionary<Guid, string> { { Location, "Patio" } },
                new Dictionary<Guid, string> { { Food, "Food" } },
                new Dictionary<Guid, string> { { DiscountReason, "Manager discount" } },
                new Dictionary<Guid, string> { { Supplies, "Supplies" } },
                none, none, new Dictionary<Guid, decimal>(),
                new Dictionary<Guid, string> { { CashOption, "Cash" }, { CardOption, "Visa" } },
                none, new Dictionary<Guid, List<Guid>>(), new Dictionary<Guid, string> { { Dining, "Dining room" } });
        }

        /// <summary>
        /// Reads one summary line of the DSR. Single throws if the type is missing or appears
        /// twice, so a duplicated summary line fails the calling test.
        /// </summary>
        private static decimal Line(DsrData dsr, DsrDataPointType type)
        {
            return dsr.Summary.Single(p => p.DataPointType == type).Value;
        }

        [Fact]
        public void Dsr_totals_sales_discounts_media_and_paidouts_of_the_day()
        {
            // A discount of 2 is applied once to the fries line.
            var discount = new OrderAdjustment { AdjustmentId = Guid.NewGuid(), AdjustmentReasonId = DiscountReason, AdjustmentAmount = 2m, ExtendedAppliedAdjustmentAmount = 2m, Quantity = 1 };
            // Gross sales are 2 x 10 for the burgers plus 1 x 5 for the fries, which is 25. Net
            // sales are 25 - 2 = 23.
            var check = ClosedCheck(Item(Burger, 10m, 2), Item(Fries, 5m, 1, discount));
            check.AppliedPayments.Add(Paid(PaymentType.Cash, CashOption, 13m));
            check.AppliedPayments.Add(Paid(PaymentType.CreditCard, CardOption, 10m, 2m));
            // The open check adds 10 to nothing: the filter of closed checks leaves it out, which
            // is why CheckCount is 1.
            var openCheck = ClosedCheck(Item(Burger, 10m, 1));
            openCheck.CloseDateTime = null;
            var paidouts = new PaidoutProcessor();
            paidouts.AddPaidout(new PaidOut { PaymentId = Guid.NewGuid(), PaidOutReasonId = Supplies, Amount = 4m });

            // The same day serves as both start and end, and the paidout processor is passed
            // separately from the area sales.
            var dsr = DsrBuilder().GetDsr(DateTime.Today, DateTime.Today, AreaSalesOf(check, openCheck), paidouts);

            Assert.Equal(25m, Line(dsr, DsrDataPointType.GrossSales));
            Assert.Equal(2m, Line(dsr, DsrDataPointType.Adjustments));
            Assert.Equal(23m, Line(dsr, DsrDataPointType.NetSales));
            Assert.Equal(1, dsr.CheckCount);
            Assert.Equal("Manager discount", dsr.Adjustments.Discounts.Single().Title);
            Assert.Equal(2m, dsr.Adjustments.Discounts.Single().Value);
            var food = dsr.CategorySales.Single();
            // Food is the only category, so it holds 100% of sales.
            Assert.Equal(("Food", 25m, 23m, 1.00m), (food.Title, food.Value, food.NetSales, food.Percentage));
            Assert.Equal("Dining room", dsr.AreaSales.Single().Title);
            // Ordered by title so the assertion does not depend on the order of the payments. The
            // charged tip of 2 belongs to Visa only.
            Assert.Equal(new[] { ("Cash", 13m, 0m), ("Visa", 10m, 2m) },
                dsr.Media.Payments.OrderBy(p => p.Title).Select(p => (p.Title, p.Value, p.ChargedTips)).ToArray());
            Assert.Equal(23m, dsr.Media.PaymentsTotal);
            // The expected credit deposit of 12 is the card's 10 plus its 2 tip.
            Assert.Equal(12m, dsr.Deposits.Single(p => p.DataPointType == DsrDataPointType.CreditExpectedDeposit).Value);
            Assert.Equal(("Supplies", 4m), (dsr.Paidouts.Paidouts.Single().Title, dsr.Paidouts.Paidouts.Single().Value));
            // With a single closed check, net sales per check equals the net sales of 23.
            Assert.Equal(23m, dsr.Statistics.Single(p => p.DataPointType == DsrDataPointType.NetSalesPerCheck).Value);
        }

        /// <summary>
        /// Builds a check in the data-layer types that the daily close serializes. It holds one
        /// burger line of price x quantity and one approved cash purchase. Only a closed check gets
        /// a CloseDateTime.
        /// </summary>
        private static Renrotec.DAL.DTO.Payments.Check StoredCheck(decimal price, decimal quantity, decimal cash, bool closed)
        {
            var check = new Renrotec.DAL.DTO.Payments.Check { CheckId = Guid.NewGuid(), SourceLocationId = Location };
            if (closed)
                check.CloseDateTime = DateTime.Now;
            check.Add(new Renrotec.DAL.DTO.OrderItems.OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Burger, Price = price, Quantity = quantity });
            check.AppliedPayments.Add(new Renrotec.DAL.DTO.Payments.Payment
            {
                PaymentId = Guid.NewGuid(), PaymentType = Renrotec.DAL.DTO.Payments.PaymentType.Cash, Amount = cash,
                PaymentStatus = Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved, TransactionType = Renrotec.DAL.DTO.Payments.TransactionType.Purchase
            });
            return check;
        }

        [Fact]
        public void ReportHandlerService_reports_the_dsr_of_the_day_the_server_stored()
        {
            // The day's sessions as the daily close stores them: one record holding a serialized
            // Hashtable of user sessions.
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            // Removes the local database file and then upgrades the database, so it starts with
            // only the records this test stores.
            File.Delete(new SqlCeConnection(LocalDatabaseParameters.Instance.ConnectionString).DataSource);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            // Each test that stores sessions uses a business day of its own, so a query for that
            // day reads only the session that test stored.
            var day = new DateTime(2026, 3, 5);
            var session = new Renrotec.Common.Session.UserSession { LocationId = Location };
            // The closed checks give 2 x 10 + 6 = 26. The open 9 check is expected to stay out of
            // gross sales, the check count and the payments.
            session.Checks.Add(StoredCheck(10m, 2, 20m, true));
            session.Checks.Add(StoredCheck(6m, 1, 6m, true));
            session.Checks.Add(StoredCheck(9m, 1, 0m, false));
            StoreSession(day, session);

            // Reads the stored record back through the service rather than through the in-memory
            // builders used above.
            var dsr = new ReportHandlerService().GetDsr(day, day);

            Assert.Equal(26m, Line(dsr, DsrDataPointType.GrossSales));
            Assert.Equal(26m, Line(dsr, DsrDataPointType.NetSales));
            Assert.Equal(2, dsr.CheckCount);
            Assert.Equal(26m, dsr.Media.PaymentsTotal);
        }

        /// <summary>The day's one session, as the daily close stores it: one closed check of 2 x 10.</summary>
        private static void StoreSession(DateTime day, List<Guid> owners, params Renrotec.DAL.DTO.Teams.TeamUser[] team)
        {
            // Applies the database upgrade before inserting, so the table exists even when this
            // test is the first to touch the database.
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            // The owners and team members given here are what the owner and team queries below
            // match against.
            var session = new Renrotec.Common.Session.UserSession { LocationId = Location, Owners = owners, TeamUsers = team.ToList() };
            session.Checks.Add(StoredCheck(10m, 2, 20m, true));
            StoreSession(day, session);
        }

        /// <summary>Stores the day's sessions as the daily close does: one record holding a serialized Hashtable of them.</summary>
        private static void StoreSession(DateTime day, Renrotec.Common.Session.UserSession session)
        {
            using (var dal = new DailySessionDal())
            {
                // The Hashtable is keyed by SessionId, one entry for the single session, and
                // stored as the day's serialized SessionData.
                dal.InsertRecord(new Renrotec.DAL.EntityFramework.DailySession
                {
                    DailySessionId = Guid.NewGuid(), BusinessDate = day,
                    SessionData = ObjUtils.Serialize(new Hashtable { { session.SessionId, session } })
                }, Guid.Empty);
            }
        }

        [Fact]
        public void Sales_of_two_owners_count_the_session_they_share_once()
        {
            // Both owners are on the same single session of 2 x 10.
            var owners = new List<Guid> { Guid.NewGuid(), Guid.NewGuid() };
            var day = new DateTime(2026, 3, 9);
            StoreSession(day, owners);
            var config = new DALConfigurationData(ReportAggregate.Mapper);
            var sales = new WcfSalesDataAccessor();
            var locations = new List<Guid> { Location };

            // The expected 20 rather than 40 shows that a session matched by both owners is summed
            // once. The second query, by team and owned sessions, has to agree.
            Assert.Equal(20m, ReportShared.GetSalesDataForOwnersAndLocations(config, sales, day, day, owners, locations).GrossSales);
            Assert.Equal(20m, ReportShared.GetAreaSalesDataForTeamAndOwnedSesionsByOwnersAndLocations(config, sales, day, day, owners, locations).Sales.GrossSales);
        }

        [Fact]
        public void Sales_of_team_members_take_their_share_of_the_team_session_and_leave_the_days_sales_whole()
        {
            var ann = Guid.NewGuid();
            var bob = Guid.NewGuid();
            var day = new DateTime(2026, 3, 10);
            // Each team member is prorated at 0.5, and the first user also owns the session.
            StoreSession(day, new List<Guid> { ann }, new Renrotec.DAL.DTO.Teams.TeamUser { UserId = ann, Proration = 0.5m },
                new Renrotec.DAL.DTO.Teams.TeamUser { UserId = bob, Proration = 0.5m });
            var config = new DALConfigurationData(ReportAggregate.Mapper);
            var sales = new WcfSalesDataAccessor();
            // The day's sessions are loaded first and then filtered by the given users. This
            // lambda runs the same query for different user lists.
            Func<List<Guid>, decimal> teamSales = users =>
                ReportShared.GetAreaSalesDataForTeamAndOwnedSessions(config, sales, day, day, users, sales.GetUserSessionsByBusinessDates(day, day)).Sales.GrossSales;

            // The first user's half of the 20 session is 10. Both users together take 0.5 + 0.5 of
            // it, which is the whole 20.
            Assert.Equal(10m, teamSales(new List<Guid> { ann }));
            Assert.Equal(20m, teamSales(new List<Guid> { ann, bob }));
            // Proration must not change the day's total: the DSR still reports the session's full
            // 20.
            Assert.Equal(20m, Line(new ReportHandlerService().GetDsr(day, day), DsrDataPointType.GrossSales));
        }

        [Fact]
        public void Drawer_sales_take_the_tip_share_of_the_cashouts_of_the_drawers_users_only()
        {
            var ann = Guid.NewGuid();
            var drawer = Guid.NewGuid();
            var day = new DateTime(2026, 3, 12);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            // The session is tied to the drawer and owned by the first user, so that user counts
            // as one of the drawer's users.
            var session = new Renrotec.Common.Session.UserSession { LocationId = Location, Owners = new List<Guid> { ann }, DrawerId = drawer };
            session.Checks.Add(StoredCheck(10m, 2, 20m, true));
            StoreSession(day, session);
            // Ann's cashout and one of a server who used no session on the drawer.
            var cashouts = new CashoutRepository(new SqlDataStoreUnitOfWork());
            // Two cashouts are added for the day: one for the drawer's user and one for a fresh id
            // that never used the drawer.
            foreach (var user in new[] { ann, Guid.NewGuid() })
                cashouts.AddNewCashout(Renrotec.DAL.DTO.MoneyManagement.Cashout.Create(day, 1, user, Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(),
                    20m, 20m, 20m, 2m, 0m, new Renrotec.DAL.DTO.MoneyManagement.TipShareData(), Renrotec.DAL.DTO.MoneyManagement.CashoutType.Partial).ToDataStoreCashout(Guid.Empty, Guid.Empty));

            List<Guid> owners;
            var drawerSales = ReportShared.GetAreaSalesDataForDrawers(new DALConfigurationData(ReportAggregate.Mapper), new WcfSalesDataAccessor(),
                new List<Guid> { drawer }, day, day, out owners).Sales;

            // The expected tip share is 2, not 4, so only the cashout of the drawer's user is
            // counted.
            Assert.Equal(20m, drawerSales.GrossSales);
            Assert.Equal(2m, drawerSales.TipShareContribution);
        }

        [Fact]
        public void Dsr_keeps_voided_items_out_of_sales_and_names_the_locations_asked_for()
        {
            // VoidReason is typed as Void in AreaSalesOf, so this adjustment voids the 5 fries
            // line.
            var voided = new OrderAdjustment { AdjustmentId = Guid.NewGuid(), AdjustmentReasonId = VoidReason, ExtendedAppliedAdjustmentAmount = 5m, Quantity = 1 };
            var check = ClosedCheck(Item(Burger, 10m, 1), Item(Fries, 5m, 1, voided));

            // The location ids are passed explicitly, and the builder is expected to name them
            // from its location map.
            var dsr = DsrBuilder().GetDsrByLocationIds(DateTime.Today, DateTime.Today, new List<Guid> { Location }, AreaSalesOf(check));

            // The voided fries line leaves both gross and net at the burger's 10, with no
            // adjustment deducted.
            Assert.Equal(10m, Line(dsr, DsrDataPointType.GrossSales));
            Assert.Equal(10m, Line(dsr, DsrDataPointType.NetSales));
            Assert.Equal("Patio", dsr.LocationNames);
        }

        [Fact]
        public void Adjustment_totals_value_each_row_by_its_own_extended_or_per_unit_amount()
        {
            // A processor that only knows DiscountReason as a Discount; the other lists are empty.
            var processor = new AdjustmentProcessor(new List<Guid>(),
                new Dictionary<AdjustmentType, List<Guid>> { { AdjustmentType.Discount, new List<Guid> { DiscountReason } } }, new List<Guid>());
            // The first row carries an extended amount of 2. The second carries a per-unit 1.5
            // with quantity 2, which is worth 3. Together they total 5.
            processor.AddOrderAdjustments(new List<OrderAdjustment>
            {
                new OrderAdjustment { AdjustmentId = Guid.NewGuid(), AdjustmentReasonId = DiscountReason, ExtendedAppliedAdjustmentAmount = 2m, Quantity = 1 },
                new OrderAdjustment { AdjustmentId = Guid.NewGuid(), AdjustmentReasonId = DiscountReason, AppliedAdjustmentAmount = 1.5m, Quantity = 2 }
            });

            // The total of 5 must match both the Discounts sum and the per-reason breakdown.
            Assert.Equal(5m, processor.Discounts);
            Assert.Equal(5m, processor.AppliedAdjustmentAmountByReasonIdByAdjustmentType[AdjustmentType.Discount][DiscountReason]);
        }

        [Fact]
        public void Item_sales_net_refunded_quantities_per_category()
        {
            // A refund line for one burger, on the same check as three burgers sold.
            var refund = Item(Burger, 10m, 1);
            refund.TransactionType = OrderTransactionType.Refund;
            var sales = AreaSalesOf(ClosedCheck(Item(Burger, 10m, 3), refund, Item(Fries, 5m, 2))).Sales;

            var categories = new SalesBuilder().GetCategorySales(sales, new List<Guid>(),
                new Dictionary<Guid, string> { { Food, "Food" } },
                new Dictionary<Guid, string> { { Burger, "Burger" }, { Fries, "Fries" } });

            // The expected burger count is 3 sold minus 1 refunded, which is 2. Fries are 2 x 5 =
            // 10.
            var items = categories.Single().ItemSales.OrderBy(i => i.Name).Select(i => (i.Name, i.Count, i.Price)).ToArray();
            Assert.Equal(new[] { ("Burger", 2m, 40m), ("Fries", 2m, 10m) }, items);
        }

        [Fact]
        public void PaidOut_report_renders_each_users_paidouts_and_total_in_the_report_template()
        {
            // The time zone is fixed at UTC, so the dates put into the request do not shift with
            // the machine's zone.
            var at = new DateTimeOffset(2026, 3, 5, 14, 0, 0, TimeSpan.Zero);
            var request = new PrintRequest
            {
                ReportType = ReportType.PaidOutReport, SiteName = "Main Street", ReportStartDate = at.Date, ReportEndDate = at.Date,
                Data = new List<Paidout>
                {
                    new Paidout { UserName = "Ann", DateTimeStamp = at, Reason = "Supplies", PaymentAmount = 4m },
                    new Paidout { UserName = "Ann", DateTimeStamp = at.AddHours(1), Reason = "Ice", PaymentAmount = 2.5m, Memo = "two bags" }
                }
            };

            // The factory picks the renderer from the report type. ReportData is then set, and
            // RenderHTML fills SourceHTML.
            var report = HTMLReportFactory.Create(request.ReportType, request, new PrintableDocument());
            report.ReportData = request;
            report.RenderHTML();
            var html = report.SourceHTML;

            Assert.StartsWith("<html>", html);
            Assert.Contains("<h1>Paid Out Report</h1>Main Street", html);
            Assert.Contains("Supplies", html);
            Assert.Contains("MEMO: two bags", html);
            // The total is 4 + 2.5 = 6.5, formatted as currency in the current culture, as the
            // report is expected to format it.
            Assert.Contains(6.5m.ToString("C"), html);
            Assert.Contains("-- END --", html);
            // No "%%" sequence may remain anywhere in the rendered output.
            Assert.DoesNotContain("%%", html);
        }

        [Fact]
        public void Category_report_lists_only_the_items_that_match_the_search()
        {
            var food = new CyvoFen.Core.DTO.Reporting.Sales.CategorySalesData { Title = "Food", Value = 27m, Percentage = 1m };
            food.ItemSales.Add(new CyvoFen.Core.DTO.Reporting.Sales.ItemSale { Name = "Burger", Count = 2, Price = 16m, Percentage = 0.6m });
            food.ItemSales.Add(new CyvoFen.Core.DTO.Reporting.Sales.ItemSale { Name = "Fries", Count = 4, Price = 11m, Percentage = 0.4m });
            var request = new PrintRequest
            {
                ReportType = ReportType.Categories, SiteName = "Main Street", SearchFilter = "burg",
                Data = new List<CyvoFen.Core.DTO.Reporting.Sales.CategorySalesData> { food }
            };

            var report = HTMLReportFactory.Create(request.ReportType, request, new PrintableDocument());
            report.ReportData = request;
            report.RenderHTML();

            Assert.Contains("Burger", report.SourceHTML);
            Assert.DoesNotContain("Fries", report.SourceHTML);
        }

        [Fact]
        public void Dsr_report_of_a_day_without_data_still_renders_its_heading()
        {
            // An empty data list stands for a day with no DSR; the heading still has to carry the
            // site name.
            var request = new PrintRequest
            {
                ReportType = ReportType.DsrSummary, SiteName = "Main Street",
                Data = new List<DsrData>()
            };

            var report = HTMLReportFactory.Create(request.ReportType, request, new PrintableDocument());
            report.ReportData = request;
            report.RenderHTML();

            Assert.Contains("Main Street", report.SourceHTML);
        }

        [Fact]
        public void Csv_exports_keep_an_item_name_with_a_quote_in_one_field()
        {
            var day = new DateTime(2001, 2, 3);
            // A fresh folder under the temp path, removed at the end, so exports from other runs
            // cannot match.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var listing = new CheckListingData { Report = CheckListingData.ReportType.CheckListingWithComponents, ExportBasePath = folder };
            // The item name contains a double quote.
            listing.Checks.Add(new CheckListingRecord(day) { Items = { new ItemListingRecord { ItemName = "12\" Pizza" } } });
            var menuMix = new ItemSalesData { ExportBasePath = folder };
            menuMix.ItemSales.Add(new ItemSalesRecord(day) { Name = "12\" Pizza" });

            // Each export writes into a csv subfolder of ExportBasePath. The file name is the
            // start date as yyyyMMdd followed by the report name.
            listing.ExportToCSV("checkitemcomponentlisting", day, day);
            menuMix.ExportToCSV("menumix", day, day);

            // Row 0 is the header, so row 1 is the single record. The CSV form of the name wraps
            // it in quotes and doubles the inner quote.
            Assert.Contains(",\"12\"\" Pizza\",", File.ReadAllLines(Path.Combine(folder, "csv", "20010203checkitemcomponentlisting.csv"))[1]);
            Assert.Contains(",\"12\"\" Pizza\",", File.ReadAllLines(Path.Combine(folder, "csv", "20010203menumix.csv"))[1]);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each tuple gives a day offset from periodStart and the clock-in and clock-out hours on
        /// that day, both on the hour. The pair of punches needs no break, and the card spans 7
        /// days from periodStart.
        /// </summary>
        private static TimeCard Shifts(Guid user, Guid job, DateTime periodStart, params (int day, int inHour, int outHour)[] shifts)
        {
            var card = new TimeCard
            {
                UserId = user, PeriodStartDateTime = periodStart, PeriodEndDateTime = periodStart.AddDays(7), Punches = new List<Punch>()
            };
            foreach (var shift in shifts)
            {
                var day = periodStart.AddDays(shift.day);
                card.Punches.Add(new Punch { PunchId = Guid.NewGuid(), JobId = job, PunchType = PunchType.ClockIn, BreakType = BreakType.None, PunchBusinessDate = day, PunchDateTime = day.AddHours(shift.inHour) });
                card.Punches.Add(new Punch { PunchId = Guid.NewGuid(), JobId = job, PunchType = PunchType.ClockOut, BreakType = BreakType.None, PunchBusinessDate = day, PunchDateTime = day.AddHours(shift.outHour) });
            }
            return card;
        }

        [Fact]
        public void Flsa_payroll_pays_weekly_overtime_over_forty_hours()
        {
            var user = Guid.NewGuid();
            var job = Guid.NewGuid();
            var monday = new DateTime(2024, 1, 1);
            var rates = new Dictionary<Guid, List<PayRate>> { { job, new List<PayRate> { new PayRate { ActivationDate = new DateTime(2020, 1, 1), Rate = 10m } } } };
            var labor = new LaborProcessor(rates, OvertimeRulesType.FLSA);
            // Five shifts from 8 to 17 are 9 hours each, 45 hours in the week.
            labor.Process(Shifts(user, job, monday, (0, 8, 17), (1, 8, 17), (2, 8, 17), (3, 8, 17), (4, 8, 17)), 2);

            var payroll = new LaborBuilder().GetPayroll(labor, new List<Guid> { user },
                new Dictionary<Guid, string>(), new Dictionary<Guid, string> { { user, "Ann" } }, new Dictionary<Guid, string>()).Single();

            // Under the weekly rule, 40 hours are regular and 5 are overtime. Pay is 40 x 10 + 5 x
            // 15 = 475.
            Assert.Equal((40d, 5d, 0d, 475m), (payroll.RegularHours, payroll.OvertimeHours, payroll.DoubletimeHours, payroll.TotalPay));
            Assert.Equal("Ann", payroll.UserName);
        }

        [Fact]
        public void California_payroll_pays_daily_overtime_and_double_time()
        {
            var user = Guid.NewGuid();
            var job = Guid.NewGuid();
            var monday = new DateTime(2024, 1, 1);
            var rates = new Dictionary<Guid, List<PayRate>> { { job, new List<PayRate> { new PayRate { ActivationDate = new DateTime(2020, 1, 1), Rate = 10m } } } };
            var labor = new LaborProcessor(rates, OvertimeRulesType.California);
            // A single shift from 6 to 19 is 13 hours.
            labor.Process(Shifts(user, job, monday, (0, 6, 19)), 2);

            var payroll = new LaborBuilder().GetPayroll(labor, new List<Guid> { user },
                new Dictionary<Guid, string>(), new Dictionary<Guid, string>(), new Dictionary<Guid, string>()).Single();

            // By day, the first 8 hours are regular, hours 8 to 12 are overtime, and the last hour
            // past 12 is double time. Pay is 80 + 4 x 15 + 1 x 20 = 160.
            Assert.Equal((8d, 4d, 1d, 160m), (payroll.RegularHours, payroll.OvertimeHours, payroll.DoubletimeHours, payroll.TotalPay));
        }

        [Fact]
        public void Payroll_pays_double_time_past_the_daily_threshold_when_it_is_the_only_daily_rule()
        {
            var user = Guid.NewGuid();
            var job = Guid.NewGuid();
            var rates = new Dictionary<Guid, List<PayRate>> { { job, new List<PayRate> { new PayRate { ActivationDate = new DateTime(2020, 1, 1), Rate = 10m } } } };
            // Only the second daily tier is enabled: double time past 12 hours, with no overtime
            // tier below it.
            var labor = new LaborProcessor(rates, new OvertimeRules { DailyOvertime2Enabled = true, DailyOvertime2HoursThreshold = 12m, DailyOvertime2Multiplier = 2m });
            labor.Process(Shifts(user, job, new DateTime(2024, 1, 1), (0, 6, 19)), 2);

            var payroll = new LaborBuilder().GetPayroll(labor, new List<Guid> { user },
                new Dictionary<Guid, string>(), new Dictionary<Guid, string>(), new Dictionary<Guid, string>()).Single();

            // Of 13 hours, 12 stay regular and 1 is paid double, so pay is 120 + 20 = 140.
            Assert.Equal((12d, 0d, 1d, 140m), (payroll.RegularHours, payroll.OvertimeHours, payroll.DoubletimeHours, payroll.TotalPay));
        }

        [Fact]
        public void Sales_count_a_check_that_has_no_payments_list()
        {
            var check = ClosedCheck(Item(Burger, 10m, 1));
            // With the payment list cleared, the check still has to add its 10 to gross sales.
            check.AppliedPayments = null;

            Assert.Equal(10m, AreaSalesOf(check).Sales.GrossSales);
        }
    }

    /// <summary>
    /// 053's host started as the README starts it, in the running program's folder (the configuration database the program
    /// names is there) with its App.config pointed at the program; reached through 056's client (the tests' App.config:
    /// localhost:8181, 053's port).
    /// </summary>
    [Collection("RunningProgram")]
    public class ReportingHostTests : IDisposable
    {
        /// <summary>
        /// The host process, started per test by the constructor and stopped by Dispose.
        /// </summary>
        private readonly Process _host;

        public ReportingHostTests(RunningWebServices program)
        {
            // The host executable and its .config sit in the program's data folder.
            var exe = Path.Combine(program.DataFolder, "Renrotec.Reporting.DistributedServices.ServiceHost.exe");
            // The host's config is rewritten in place: the default base address is replaced by the
            // running program's address, and the database file name by the one found in the data
            // folder.
            File.WriteAllText(exe + ".config", File.ReadAllText(exe + ".config").Replace("http://localhost:8081/", program.BaseAddress).Replace("RenrotecLocal.sdf", "Renrotec.local.sdf"));
            // The host runs under the mono runtime, with the data folder as its working directory.
            // Its output is redirected so the constructor can wait on it.
            _host = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { WorkingDirectory = program.DataFolder, UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the host writes its first line, so no test calls the service
            // before it is up.
            _host.StandardOutput.ReadLine(); // Renrotec.Reporting started.
        }

        public void Dispose()
        {
            // Kill followed by WaitForExit makes sure the process is gone before the next test
            // starts another host.
            _host.Kill();
            _host.WaitForExit();
        }

        [Fact]
        public void Labor_operations_read_the_pay_period_of_the_programs_site()
        {
            using (var client = new Renrotec.Reports.DataAccessor.ReportingServiceClient())
            {
                var service = client.ChannelFactory.CreateChannel();
                // Makes the service reread its database pointer before any query is made.
                service.RefreshRenrotecDatabasePointer();

                var end = service.GetCurrentPayPeriodEndDateTime();

                // The configured site's two-week periods start on 4 January 2026.
                Assert.Equal(0, (end.Date - new DateTime(2026, 1, 4)).TotalDays % 14);
                // The current period ends no earlier than now and within one period from now.
                Assert.InRange(end, DateTime.Now, DateTime.Now.AddDays(14));
            }
        }

        [Fact]
        public void Business_day_of_a_time_is_the_day_the_site_opened_before_it()
        {
            using (var client = new Renrotec.Reports.DataAccessor.ReportingServiceClient())
            {
                var service = client.ChannelFactory.CreateChannel();
                service.RefreshRenrotecDatabasePointer();

                // The configured site's business day starts at midnight.
                Assert.Equal(new DateTime(2026, 1, 5), service.GetBusinessDayByDateTime(new DateTime(2026, 1, 5, 14, 0, 0)));
            }
        }

        [Fact]
        public void Reports_window_shows_the_csv_its_export_wrote_and_none_for_a_day_without_sales()
        {
            // A display must be available before a window can be shown.
            Assert.NotNull(InspectorTests.Display.Value);
            var shown = new List<string>();
            // The window runs on its own background thread, so a hang cannot keep the process
            // alive. Windows Forms requires that thread to be STA, which is set below before it
            // starts.
            var ui = new Thread(() =>
            {
                using (var main = new Renrotec.Reports.Main())
                {
                    main.Show();
                    foreach (var report in new[] { "Check Listing", "DSR" })
                    {
                        // The window's controls are private fields, read through Field. The report
                        // is chosen by its list entry text.
                        Field<ListBox>(main, "_reportList").SelectedItem = report;
                        Field<DateTimePicker>(main, "_startDate").Value = Field<DateTimePicker>(main, "_endDate").Value = new DateTime(2001, 2, 3);
                        Field<Button>(main, "_exportButton").PerformClick();
                        // The window shows the wait cursor while it exports. Pumping messages
                        // until it clears lets the export finish on this thread.
                        while (main.Cursor == Cursors.WaitCursor)
                            Application.DoEvents();
                        shown.Add(Field<TextBox>(main, "_output").Text);
                    }
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Two minutes is the limit for both exports; the message names a likely cause if it is
            // exceeded.
            Assert.True(ui.Join(120000), "the window is stuck (a message box?)");
            // The window exports next to its program, here the test host.
            var csvFolder = Path.Combine(Application.StartupPath, "csv");
            // The folder is removed before the asserts, so it is removed even when an assertion
            // fails.
            Directory.Delete(csvFolder, true);

            // The check listing's output names the CSV it wrote for the chosen day. An empty
            // output for the DSR means nothing was written for a day without sales.
            Assert.StartsWith(Path.Combine(csvFolder, "20010203checklisting.csv"), shown[0]);
            Assert.Equal("", shown[1]);
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null if no such field exists,
        /// so a renamed field makes this throw.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
