/*
 * Builds the Sites table for every site of the account. BeforePopulate first adds a seat-number
 * flag parameter from a feature toggle. The base class then clones every list parameter into the
 * source command, runs SELECT_SQL and copies each row by column index into the SQL CE table, so
 * the select's column order must match CREATE_SQL. The DependsOn entries name PrinterPopulator and
 * DevicePopulator, matching the Printers and Devices foreign keys.
 */
using System;
using System.Data;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Adapters;
using MELVAVEL.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(PrinterPopulator))]
    [DependsOn(typeof(DevicePopulator))]
    internal class SitePopulator : TablePopulator
    {
        /// <summary>
        /// Runs before the table is created and the select runs, so the added parameter is already
        /// in SqlParameters when the base class builds the command; any name present twice in that
        /// list makes the base class throw.
        /// </summary>
        protected override void BeforePopulate(IDbConnection source, SqlCeConnection destination, Guid accountId, Guid siteId)
        {
            var contextHelper = new ContextHelper();
            // This FT checks if the site conditionals should be evaluated
            var useSeatNumbers = contextHelper.IsFeatureToggleEnabled(accountId, Feature.UTA_TSP_131);
            SqlParameters.Add(new SqlParameter("@SeatNumberFeatureEnabled", useSeatNumbers));
        }

        /// <summary>
        /// Also the TableDirect name the base class writes rows into.
        /// </summary>
        protected override string DestinationTableName
        {
            get { return "Sites"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return
    @"
CREATE TABLE [Sites] (
  [SiteId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Address1] nvarchar(50) NOT NULL
, [Address2] nvarchar(50) NULL
, [City] nvarchar(50) NOT NULL
, [State] nvarchar(50) NOT NULL
, [Zip] nvarchar(50) NOT NULL
, [CountryCode] nvarchar(50) NULL
, [Phone] nvarchar(50) NULL
, [StartOfBusinessTime] datetime NOT NULL
, [StartOfBusinessWeek] nvarchar(100) NOT NULL
, [KitchenOpenTime] datetime NULL
, [KitchenCloseTime] datetime NULL
, [VolumeTime] int DEFAULT ((0)) NOT NULL
, [DeviceId] uniqueidentifier NULL
, [DefaultTaxRate] numeric(18,6) NULL
, [TimeClockPrinterId] uniqueidentifier NULL
, [PayPeriodStartDate] datetime NULL
, [PayPeriodStartTime] datetime NULL
, [TimeZoneId] nvarchar(64) NOT NULL
, [EnableSeatNumber] BIT NOT NULL
, [OneWeekPayPeriod] bit NOT NULL DEFAULT ((0))
, [Number] INT NOT NULL DEFAULT (0)
, CONSTRAINT [PK_Sites] PRIMARY KEY ([SiteId])
, CONSTRAINT [FK_Sites_Devices] FOREIGN KEY ([DeviceId]) REFERENCES [Devices]([DeviceId])
, CONSTRAINT [FK_Sites_Printers] FOREIGN KEY ([TimeClockPrinterId]) REFERENCES [Printers]([PrinterId])

)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Examples: a site with no default-tax row gets DefaultTaxRate 0 through the left
                // join; a PayPeriodStartDate carrying 14:30 is cut to midnight by the
                // DATEADD/DATEDIFF pair; EnableSeatNumber is 0 whenever the flag parameter is not
                // 1, whatever the site holds.
                return
@"

                        SELECT
                            s.SiteId,
                            s.Name,
                            s.Address1,
                            s.Address2,
                            s.City,
                            s.[State],
                            s.Zip,
                            s.CountryCode,
                            s.Phone,
                            s.StartOfBusinessTime,
                            s.StartOfBusinessWeek,
                            s.KitchenOpenDateTime KitchenOpenTime,
                            s.KitchenCloseDateTime KitchenCloseTime, 
                            s.VolumeTime,
                            s.DeviceId,
                            COALESCE(st.TaxRate,0) DefaultTaxRate,
                            CASE WHEN s.SiteId = @siteId THEN 
                                s.TimeClockPrinterId
                            ELSE
                                NULL
                            END TimeClockPrinterId,
                            DATEADD(dd, 0, DATEDIFF(dd, 0,s.PayPeriodStartDate)) PayPeriodStartDate, 
                            s.PayPeriodStartDateTime PayPeriodStartTime,
                            s.TimeZoneId,
                             CASE WHEN @SeatNumberFeatureEnabled = 1 THEN 
                                s.EnableSeatNumber
                            ELSE
                                0
                            END EnableSeatNumber,
                            OneWeekPayPeriod,
                            s.Number
                        FROM Sites s
                            LEFT OUTER JOIN (
                            select TaxRate, SiteId From SiteTaxes st
                            join Taxes t on st.TaxId = T.TaxId
                            where t.IsDefaultTax = 1) ST
                            on St.SiteId = s.SiteId
                        WHERE    s.AccountId = @accountId
                        ";
            }
        }
    }
}
