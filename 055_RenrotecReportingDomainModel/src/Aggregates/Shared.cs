using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Teams;
using Renrotec.Reporting.Domain.DTO;
using log4net;
using CyvoFen.Core.DTO.Reporting.Teams;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.Classes;
using static CyvoFen.Reporting.BI.Classes.CheckFilter;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    public static class Shared
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static PaidoutProcessor GetPaidoutData(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate)
        {
            var paidouts = new PaidoutProcessor();
            var paidoutData = salesData.GetPaidoutsByBusinessDates(startDate, endDate, true);
            foreach (var paidOut in paidoutData)
            {
                paidouts.AddPaidout(paidOut);
            }
            return paidouts;
        }

        public static PaidoutProcessor GetPaidoutDataForDrawers(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> drawerIds)
        {
            var paidouts = new PaidoutProcessor();
            var paidoutData = salesData.GetPaidoutsByBusinessDates(startDate, endDate, false);
            foreach (var paidOut in paidoutData)
            {
                if (drawerIds.Contains(paidOut.DrawerId))
                {
                    paidouts.AddPaidout(paidOut);
                }
            }
            return paidouts;
        }

        public static PaidoutProcessor GetPaidoutDataForOwners(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            var paidouts = new PaidoutProcessor();
            var paidoutData = salesData.GetPaidoutsByBusinessDates(startDate, endDate, false);
            foreach (var paidOut in paidoutData.Where(paidOut => paidOut.UserId.HasValue && ownerIds.Contains(paidOut.UserId.Value)))
            {
                paidouts.AddPaidout(paidOut);
            }
            return paidouts;
        }

        public static AreaSales GetAreaSalesData(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate,
            DateTime endDate, bool entireHouse = true, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} entireHouse={2} checkFilter={3}",
                startDate, endDate, entireHouse, checkFilter);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId, configuration.LocationIdsByAreaId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            Parallel.Invoke(
                () =>
                {
                    foreach (var userSession in salesData.GetUserSessionsByBusinessDates(startDate, endDate))
                    {
                        areaSales.ProcessUserSession(userSession);
                    }
                },
                () =>
                {
                    foreach (var paidOut in salesData.GetPaidoutsByBusinessDates(startDate, endDate, true))
                    {
                        areaSales.ProcessPaidout(paidOut);
                    }
                },
                () =>
                {
                    foreach (var cashout in salesData.GetCashoutsByBusinessDates(startDate, endDate))
                    {
                        areaSales.ProcessCashout(cashout);
                    }
                });

            return areaSales;
        }

        public static AreaSales GetAreaSalesDataForDrawers(IConfigurationData configuration, ISalesDataAccessor salesData,
            List<Guid> drawerIds, DateTime startDate, DateTime endDate, out List<Guid> ownerIds,
            CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called drawerIds={0} startDate={1} endDate={2} checkFilter={3}",
                drawerIds, startDate, endDate, checkFilter);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var owners = new List<Guid>();
            Parallel.Invoke(
                () =>
                {
                    foreach (var userSession in salesData.GetUserSessionsByBusinessDates(startDate, endDate))
                    {
                        if (drawerIds.Contains(userSession.DrawerId))
                        {
                            foreach (Guid owner in userSession.Owners)
                            {
                                if (!owners.Contains(owner))
                                {
                                    owners.Add(owner);
                                }
                            }
                            areaSales.ProcessUserSession(userSession);
                        }
                    }
                },
                () =>
                {
                    foreach (var paidOut in salesData.GetPaidoutsByBusinessDates(startDate, endDate, false))
                    {
                        if (drawerIds.Contains(paidOut.DrawerId))
                        {
                            areaSales.ProcessPaidout(paidOut);
                        }
                    }
                },
                () =>
                {
                    // A cashout names no drawer, so it counts when its user owns a session on the
                    // drawers.
                    var drawerOwners = salesData.GetUserSessionsByBusinessDates(startDate, endDate)
                        .Where(userSession => drawerIds.Contains(userSession.DrawerId)).SelectMany(userSession => userSession.Owners).ToList();
                    foreach (var cashout in salesData.GetCashoutsByBusinessDates(startDate, endDate))
                    {
                        if (drawerOwners.Contains(cashout.UserId))
                        {
                            areaSales.ProcessCashout(cashout);
                        }
                    }
                });

            ownerIds = owners;
            return areaSales;
        }

        public static SalesProcessor GetSalesData(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId, configuration.AdjustmentReasonIdsByAdjustmentType,
                checkFilter, configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            Parallel.Invoke(
                () =>
                {
                    foreach (var userSession in salesData.GetUserSessionsByBusinessDates(startDate, endDate))
                    {
                        sales.ProcessUserSession(userSession);
                    }
                },
                () =>
                {
                    foreach (var paidOut in salesData.GetPaidoutsByBusinessDates(startDate, endDate, true))
                    {
                        sales.ProcessPaidout(paidOut);
                    }
                },
                () =>
                {
                    foreach (var cashout in salesData.GetCashoutsByBusinessDates(startDate, endDate))
                    {
                        sales.ProcessCashout(cashout);
                    }
                });

            return sales;
        }

        public static SalesProcessor GetSalesDataForOwnedSessions(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<UserSession> userSessions, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId, 
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            Parallel.Invoke(
                () =>
                {
                    foreach (var userSession in userSessions)
                    {
                        foreach (Guid owner in userSession.Owners)
                        {
                            if (ownerIds.Contains(owner))
                            {
                                sales.ProcessUserSession(userSession);
                                break;
                            }
                        }
                    }
                },
                () =>
                {
                    foreach (var paidOut in salesData.GetPaidoutsByBusinessDates(startDate, endDate, false))
                    {
                        if (paidOut.UserId.HasValue)
                        {
                            if (ownerIds.Contains(paidOut.UserId.Value))
                            {
                                sales.ProcessPaidout(paidOut);
                            }
                        }
                    }
                },
                () =>
                {
                    foreach (var cashout in salesData.GetCashoutsByBusinessDates(startDate, endDate))
                    {
                        if (ownerIds.Contains(cashout.UserId))
                        {
                            sales.ProcessCashout(cashout);
                        }
                    }
                });

            return sales;
        }

        public static SalesProcessor GetSalesDataForTeamAndOwnedSessions(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> userIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);
            var processed = new HashSet<UserSession>();

            foreach (var userId in userIds)
            {
                foreach (var userSession in userSessions)
                {
                    if (userSession.TeamUsers != null)
                    {
                        if (userSession.TeamUsers.Any(o => o.UserId == userId))
                        {
                            if (processed.Add(userSession))
                            {
                                ProRateUserSession(userSession, userSession.TeamUsers.Where(o => userIds.Contains(o.UserId)).Sum(o => o.Proration));
                                sales.ProcessUserSession(userSession);
                            }
                            continue;
                        }
                    }
                    if (userSession.Owners.Contains(userId) && processed.Add(userSession))
                    {
                        sales.ProcessUserSession(userSession);
                    }
                }
            }
            return sales;
        }

        public static AreaSales GetAreaSalesDataForTeamAndOwnedSessions(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> userIds, List<UserSession> userSessions, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var processed = new HashSet<UserSession>();

            foreach (var userId in userIds)
            {
                foreach (var userSession in userSessions)
                {
                    if (userSession.TeamUsers != null)
                    {
                        if (userSession.TeamUsers.Any(o => o.UserId == userId))
                        {
                            if (processed.Add(userSession))
                            {
                                ProRateUserSession(userSession, userSession.TeamUsers.Where(o => userIds.Contains(o.UserId)).Sum(o => o.Proration));
                                areaSales.ProcessUserSession(userSession);
                            }
                            continue;
                        }
                    }
                    if (userSession.Owners.Contains(userId) && processed.Add(userSession))
                    {
                        areaSales.ProcessUserSession(userSession);
                    }
                }
            }
            return areaSales;
        }

        public static AreaSales GetAreaSalesDataForTeamNumbers(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, CheckOpenOrClosedFilter.ClosedChecksOnly,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var teamNumber in teamNumbers)
                {
                    if (userSession.TeamNumber == teamNumber)
                    {
                        areaSales.ProcessUserSession(userSession);
                        break;
                    }
                }
            }
            return areaSales;
        }

        public static AreaSales GetAreaSalesDataForTeamNumbersAndLocationIds(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, CheckOpenOrClosedFilter.ClosedChecksOnly,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var teamNumber in teamNumbers)
                {
                    if (userSession.TeamNumber == teamNumber)
                    {
                        foreach (var check in userSession.Checks)
                        {
                            if (locationIds.Contains(check.SourceLocationId))
                            {
                                areaSales.ProcessCheck(check);
                            }
                        }
                        break;
                    }
                }
            }
            return areaSales;
        }

        public static SalesProcessor GetSalesDataForTeamAndOwnedSesionsByOwnersAndLocations(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> userIds, List<Guid> locationIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);
            var processed = new HashSet<UserSession>();

            foreach (var userId in userIds)
            {
                foreach (var userSession in userSessions)
                {
                    if (userSession.TeamUsers != null)
                    {
                        if (userSession.TeamUsers.Any(o => o.UserId == userId))
                        {
                            if (processed.Add(userSession))
                            {
                                ProRateUserSession(userSession, userSession.TeamUsers.Where(o => userIds.Contains(o.UserId)).Sum(o => o.Proration));
                                foreach (var check in userSession.Checks)
                                {
                                    if (locationIds.Contains(check.SourceLocationId))
                                    {
                                        sales.ProcessCheck(check);
                                    }
                                }
                            }
                            continue;
                        }
                    }
                    if (userSession.Owners.Contains(userId) && processed.Add(userSession))
                    {
                        foreach (var ownersCheck in userSession.Checks)
                        {
                            if (locationIds.Contains(ownersCheck.SourceLocationId))
                            {
                                sales.ProcessCheck(ownersCheck);
                            }
                        }
                    }
                }
            }
            foreach (var userSession in userSessions)
            {
                foreach (var owner in userSession.Owners)
                {
                    if (userIds.Contains(owner) && userSession.TeamUsers != null && userSession.TeamUsers.Any(o => o.UserId == owner) && processed.Add(userSession))
                    {
                        ProRateUserSession(userSession, userSession.TeamUsers.First(o => o.UserId == owner).Proration);
                        foreach (var check in userSession.Checks)
                        {
                            if (locationIds.Contains(check.SourceLocationId))
                            {
                                sales.ProcessCheck(check);
                            }
                        }
                        break;
                    }
                }
            }
            return sales;
        }

        public static AreaSales GetAreaSalesDataForTeamAndOwnedSesionsByOwnersAndLocations(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> userIds, List<Guid> locationIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);
            var processed = new HashSet<UserSession>();

            foreach (var userId in userIds)
            {
                foreach (var userSession in userSessions)
                {
                    if (userSession.TeamUsers != null)
                    {
                        if (userSession.TeamUsers.Any(o => o.UserId == userId))
                        {
                            if (processed.Add(userSession))
                            {
                                ProRateUserSession(userSession, userSession.TeamUsers.Where(o => userIds.Contains(o.UserId)).Sum(o => o.Proration));
                                foreach (var check in userSession.Checks)
                                {
                                    if (locationIds.Contains(check.SourceLocationId))
                                    {
                                        areaSales.ProcessCheck(check);
                                    }
                                }
                            }
                            continue;
                        }
                    }
                    if (userSession.Owners.Contains(userId) && processed.Add(userSession))
                    {
                        foreach (var ownersCheck in userSession.Checks)
                        {
                            if (locationIds.Contains(ownersCheck.SourceLocationId))
                            {
                                areaSales.ProcessCheck(ownersCheck);
                            }
                        }
                    }
                }
            }
            return areaSales;
        }

        public static List<TeamRecapData> GetTeamRecapForAllTeams(DateTime startDate, DateTime endDate, IConfigurationData configuration, ISalesDataAccessor salesData, List<Team> teams)
        {
            var teamRecapDatas = new List<TeamRecapData>();

            var teamSessions = new Dictionary<int, List<TeamRecapData>>();
            var usersSales = new Dictionary<int, Dictionary<Guid, TeamUserSales>>();
            var teamChecks = new Dictionary<int, List<TeamCheck>>();

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                if (userSession.TeamNumber != 0)
                {
                    if (!teamSessions.ContainsKey(userSession.TeamNumber))
                    {
                        teamSessions.Add(userSession.TeamNumber, new List<TeamRecapData>());
                    }

                    if (!usersSales.ContainsKey(userSession.TeamNumber))
                    {
                        usersSales.Add(userSession.TeamNumber, new Dictionary<Guid, TeamUserSales>());
                    }

                    if (!teamChecks.ContainsKey(userSession.TeamNumber))
                    {
                        teamChecks.Add(userSession.TeamNumber, new List<TeamCheck>());
                    }

                    var users = new List<TeamUser>();
                    if (userSession.TeamUsers != null)
                    {
                        users = userSession.TeamUsers;
                    }

                    foreach (var check in userSession.Checks)
                    {
                        var salesProcessor = GetSalesProcessor(configuration, CheckOpenOrClosedFilter.ClosedChecksOnly);
                        salesProcessor.ProcessCheck(check);
                        teamChecks[userSession.TeamNumber].Add(new TeamCheck
                        {
                            CheckNumber = check.CheckNumber ?? 0,
                            DollarAmount = salesProcessor.GrossSales,
                            TipAmount = salesProcessor.TipsPaidout
                        });
                    }

                    var processor = GetSalesProcessor(configuration, CheckOpenOrClosedFilter.ClosedChecksOnly);

                    processor.ProcessUserSession(userSession);

                    foreach (var user in users)
                    {
                        if (!usersSales[userSession.TeamNumber].ContainsKey(user.UserId))
                        {
                            usersSales[userSession.TeamNumber].Add(user.UserId, new TeamUserSales
                            {
                                UserName = configuration.GetUserNameById(user.UserId)
                            });
                        }

                        usersSales[userSession.TeamNumber][user.UserId].Sales += Math.Round(processor.GrossSales * user.Proration, 2);
                        usersSales[userSession.TeamNumber][user.UserId].Tips += Math.Round(processor.TipsPaidout * user.Proration, 2);
                    }

                }
            }

            foreach (var teamSales in usersSales.OrderBy(o => o.Key))
            {
                var users = new List<TeamUserSales>();
                foreach (var userSales in teamSales.Value)
                {
                    users.Add(new TeamUserSales
                    {
                        UserId = userSales.Key,
                        UserName = userSales.Value.UserName,
                        Sales = userSales.Value.Sales,
                        Tips = userSales.Value.Tips
                    });
                }

                teamRecapDatas.Add(new TeamRecapData
                {
                    TeamNumber = teamSales.Key, 
                    UsersSales = users,
                    TeamChecks = teamChecks[teamSales.Key] ?? new List<TeamCheck>(),
                    Sales = users.Sum(s => s.Sales),
                    Tips = users.Sum(s => s.Tips)
                });
            }

            return teamRecapDatas;
        }

        private static SalesProcessor GetSalesProcessor(IConfigurationData configuration, CheckOpenOrClosedFilter filter)
        {
            return new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, filter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);
        }

        private static void ProRateUserSession(UserSession userSession, decimal proration)
        {
            foreach (var check in userSession.Checks)
            {
                foreach (var oi in check.OrderItems)
                {
                    ProrateOrderItem(proration, oi);
                }

                foreach (var payment in check.AppliedPayments)
                {
                    payment.TipAmount = Math.Round(payment.TipAmount*proration, 2);
                }

                foreach (var checkGratuity in check.CheckGratuities)
                {
                    checkGratuity.GratuityAmount = Math.Round(checkGratuity.GratuityAmount*proration, 2);
                    checkGratuity.GratuityTaxAmount = Math.Round(checkGratuity.GratuityTaxAmount*proration, 2);

                    foreach (var checkGratuityTax in checkGratuity.CheckGratuityTaxes)
                    {
                        checkGratuityTax.Tax = Math.Round(checkGratuityTax.Tax*proration, 2);
                        checkGratuityTax.Forgiven = Math.Round(checkGratuityTax.Forgiven*proration, 2);
                    }
                }
            }

            foreach (var orderitem in userSession.MasterCheck.OrderItems)
            {
                ProrateOrderItem(proration, orderitem);
            }

            foreach (var payment in userSession.MasterCheck.AppliedPayments)
            {
                payment.TipAmount = Math.Round(payment.TipAmount*proration, 2);
            }
        }

        private static void ProrateOrderItem(decimal proration, OrderItem orderItem)
        {
            orderItem.Price = Math.Round(orderItem.Price*proration, 2);
            orderItem.Tax = Math.Round(orderItem.Tax*proration, 2);

            foreach (var orderItemTax in orderItem.Taxes)
            {
                orderItemTax.Tax = Math.Round(orderItemTax.Tax*proration, 2);
                orderItemTax.Forgiven = Math.Round(orderItemTax.Forgiven*proration, 2);
            }

            foreach (var adjustment in orderItem.OrderItemAdjustments)
            {
                adjustment.AppliedAdjustmentAmount = Math.Round(adjustment.AppliedAdjustmentAmount*proration, 2);
                adjustment.ExtendedAppliedAdjustmentAmount =
                    Math.Round(adjustment.ExtendedAppliedAdjustmentAmount*proration, 2);
            }
        }

        public static SalesProcessor GetSalesDataForOwnersAndLocations(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (Guid owner in userSession.Owners)
                {
                    if (ownerIds.Contains(owner))
                    {
                        foreach (var check in userSession.Checks)
                        {
                            if (locationIds.Contains(check.SourceLocationId))
                            {
                                sales.ProcessCheck(check);
                            }
                        }
                        break;
                    }
                }
            }

            foreach (var paidOut in salesData.GetPaidoutsByBusinessDates(startDate, endDate, false))
            {
                if (paidOut.UserId.HasValue)
                {
                    if (ownerIds.Contains(paidOut.UserId.Value))
                    {
                        sales.ProcessPaidout(paidOut);
                    }
                }
            }
            return sales;
        }

        public static SalesProcessor GetSalesDataForLocations(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate,
            DateTime endDate, List<Guid> locationIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var check in userSession.Checks)
                {
                    if (locationIds.Contains(check.SourceLocationId))
                    {
                        sales.ProcessCheck(check);
                    }
                }
            }
            return sales;
        }

        public static AreaSales GetAreaSalesDataForLocations(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate,
            DateTime endDate, List<Guid> locationIds, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var areaSales = new AreaSales(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.LocationIdsByAreaId, configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter,
                configuration.SalesCategoryIdsExcludedForTipShare, ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var check in userSession.Checks)
                {
                    if (locationIds.Contains(check.SourceLocationId))
                    {
                        areaSales.ProcessCheck(check);
                    }
                }
            }
            return areaSales;
        }

        public static SalesProcessor GetSalesDataByCheckIds(IConfigurationData configuration, ISalesDataAccessor salesData, DateTime startDate,
            DateTime endDate, IEnumerable<Guid> checkIds, Guid userId, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksAndVoidRefundChecks)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var sales = new SalesProcessor(configuration.VoidAdjustmentReasonIds, configuration.TaxExemptAdjustmentReasonIds,
                configuration.MenuItemIdsByMenuItemCategoryId, configuration.MenuItemIdsBySalesCategoryId,
                configuration.AdjustmentReasonIdsByAdjustmentType, checkFilter, configuration.SalesCategoryIdsExcludedForTipShare,
                ServerSystemSetting.IncludeChargedTipsInCashOwed);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions.Where(userSession => userSession.Checks.Any(c => checkIds.Contains(c.CheckId)))
                .ToList())
            {
                if (userSession.TeamUsers != null && userSession.TeamUsers.Any(o => o.UserId == userId))
                {
                    ProRateUserSession(userSession, userSession.TeamUsers.First(o => o.UserId == userId).Proration);
                    sales.ProcessUserSession(userSession);
                }
                else
                {
                    sales.ProcessUserSession(userSession);
                }
            }

            return sales;
        }

        public static List<Check> GetSalesRefundAndPaidoutChecks(ISalesDataAccessor salesData,
            DateTime startDate, DateTime endDate, CheckOpenOrClosedFilter checkFilter = CheckOpenOrClosedFilter.ClosedChecksOnly)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} checkFilter={2}", startDate, endDate, checkFilter);

            var checkProcessor = new CheckProcessor(checkFilter);

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var check in userSession.Checks)
                {
                    checkProcessor.AddCheck(check);
                }
            }
            return checkProcessor.GetSalesRefundAndPaidoutChecks().ToList();
        }

        public static IEnumerable<PaidOut> GetPaidouts(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate, bool entireHouse)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            var paidOuts = salesData.GetPaidoutsByBusinessDates(startDate, endDate, entireHouse);
            return paidOuts;
        }

        public static List<Guid> GetUserSessionOwners(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            var owners = new List<Guid>();
            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                foreach (var id in userSession.Owners)
                {
                    if (!owners.Contains(id))
                    {
                        owners.Add(id);
                    }
                }

                if (userSession.TeamUsers != null)
                {
                    foreach (var o in userSession.TeamUsers)
                    {
                        if (!owners.Contains(o.UserId))
                        {
                            owners.Add(o.UserId);
                        }
                    }
                }
            }
            return owners;
        }

        public static List<int> GetTeamSessionOwners(ISalesDataAccessor salesData, DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            var teamNumbers = new List<int>();

            var userSessions = salesData.GetUserSessionsByBusinessDates(startDate, endDate);

            foreach (var userSession in userSessions)
            {
                if (!teamNumbers.Contains(userSession.TeamNumber) && userSession.TeamNumber>0)
                {
                        teamNumbers.Add(userSession.TeamNumber);
                    
                }
            }
            return teamNumbers.OrderBy(t => t).ToList();
        }

        public static string GetDsrTeamOwnersString(List<int> teamNumbers)
        {
            var teamOwners = new StringBuilder();
            if (teamNumbers.Count == 1)
            {
                teamOwners.Append(string.Format("Team {0}", teamNumbers[0]));
                
            }
            else
            {
                for (var i = 0; i < teamNumbers.Count; i++)
                {
                    if (i == teamNumbers.Count - 1)
                    {
                        teamOwners.Append(string.Format("Team {0}", teamNumbers[i]));
                    }
                    else
                    {
                        teamOwners.Append(string.Format("Team {0}, ", teamNumbers[i]));
                    }
                        
                       
                }
            }

            return teamOwners.ToString();
        }

        public static string GetLocationNames(List<Guid> locationIds, IReadOnlyDictionary<Guid, string> locationNamesById)
        {
            try
            {
                var locationNames = locationIds.Select(locationId => locationNamesById[locationId]).ToList().OrderBy(o => o).Aggregate("", (current, locationName) => current + (locationName + ", "));
                locationNames = locationNames.Length >= 2 ? locationNames.Substring(0, Math.Min(locationNames.Length - 2, locationNames.Length)) : locationNames;
                return locationNames;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

    }
}
