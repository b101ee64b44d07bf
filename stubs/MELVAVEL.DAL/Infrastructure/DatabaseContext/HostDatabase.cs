// Stand-in for the MELVAVEL cloud back office: its SQL Server database, as the plug-ins' raw SQL
// reads it. SqlQuery copies the host's rows (each HostSet of MelvavelContext and the entities they
// reach, one table per entity type, named as Entity Framework names it) into a database of the
// SQL Server Compact stand-in (SQLite), where the cloud's site functions are views with a SiteId
// column: dbo.fnX(@siteId) is read as fnX filtered by that id. Each row of the result is mapped
// onto T by column name. Connection is Entity Framework's: the cloud SQL Server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Pluralization;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MELVAVEL.DAL.Infrastructure.DatabaseContext
{
    public class HostDatabase
    {
        /// <summary>The site pricing functions: the pricing level junctions of the menu items, components and their serving options that the site's account offers.</summary>
        private const string Functions = @"
CREATE VIEW fnGetSiteMenuItemPricing AS SELECT s.SiteId, j.* FROM Sites s
    JOIN MenuItems mi ON mi.AccountId = s.AccountId
    JOIN PricingLevelJunctions j ON j.MenuItemId = mi.MenuItemId AND j.MenuItemComponentServingOptionId IS NULL;
CREATE VIEW fnGetSiteComponentPricing AS SELECT s.SiteId, j.* FROM Sites s
    JOIN Components c ON c.AccountId = s.AccountId
    JOIN PricingLevelJunctions j ON j.ComponentId = c.ComponentId AND j.MenuItemComponentServingOptionId IS NULL;
CREATE VIEW fnGetSiteMenuItemComponentServingOptionPricing AS SELECT s.SiteId, j.* FROM Sites s
    JOIN MenuItems mi ON mi.AccountId = s.AccountId
    JOIN MenuItemComponentServingOptions so ON so.MenuItemId = mi.MenuItemId AND (so.SiteId IS NULL OR so.SiteId = s.SiteId)
    JOIN PricingLevelJunctions j ON j.MenuItemComponentServingOptionId = so.MenuItemComponentServingOptionId;
CREATE VIEW fnGetSiteComponentServingOptionsPricing AS SELECT s.SiteId, j.* FROM Sites s
    JOIN Components c ON c.AccountId = s.AccountId
    JOIN MenuItemComponentServingOptions so ON so.ComponentId = c.ComponentId AND so.MenuItemId IS NULL AND (so.SiteId IS NULL OR so.SiteId = s.SiteId)
    JOIN PricingLevelJunctions j ON j.MenuItemComponentServingOptionId = so.MenuItemComponentServingOptionId;";

        private static readonly Dictionary<Type, string> ColumnTypes = new Dictionary<Type, string>
        {
            { typeof(Guid), "uniqueidentifier" }, { typeof(string), "nvarchar" }, { typeof(bool), "bit" }, { typeof(byte), "tinyint" },
            { typeof(short), "smallint" }, { typeof(int), "int" }, { typeof(long), "bigint" }, { typeof(decimal), "decimal" },
            { typeof(float), "real" }, { typeof(double), "float" }, { typeof(DateTime), "datetime" }, { typeof(byte[]), "varbinary" },
        };

        private readonly Dictionary<Type, List<PropertyInfo>> _tables = new Dictionary<Type, List<PropertyInfo>>();
        private readonly HashSet<object> _copied = new HashSet<object>();
        private SqlCeConnection _db;

        public HostDatabase(DbConnection connection)
        {
            Connection = connection;
        }

        public DbConnection Connection { get; }

        /// <summary>
        /// Unlike Entity Framework's Database.SqlQuery, this takes no parameters, never uses
        /// Connection, and runs at once rather than when the result is enumerated. It copies every
        /// HostSet of a new MelvavelContext, and the entities they reach, into a new SQL Server
        /// Compact file in the temp folder. It strips dbo. prefixes, turns calls of the four site
        /// views into subqueries filtered on SiteId, and deletes the file afterwards. Columns map
        /// to properties by name, ignoring case. A property with no column keeps its default where
        /// Entity Framework throws, and a primitive T such as int gets defaults instead of the
        /// first column.
        /// </summary>
        public IEnumerable<T> SqlQuery<T>(string sql)
        {
            _tables.Clear();
            _copied.Clear();
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf");
            new SqlCeEngine("Data Source=" + path).CreateDatabase();
            try
            {
                using (_db = new SqlCeConnection("Data Source=" + path))
                {
                    _db.Open();
                    using (var transaction = _db.BeginTransaction())
                    {
                        var host = new MelvavelContext();
                        foreach (var set in typeof(MelvavelContext).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(HostSet<>)))
                        {
                            Table(set.PropertyType.GetGenericArguments()[0]);
                            foreach (var entity in (IEnumerable)set.GetValue(host))
                                Row(entity);
                        }
                        Execute(Functions);
                        transaction.Commit();
                    }
                    var functions = Regex.Matches(Functions, @"CREATE VIEW (\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                    sql = Regex.Replace(sql, @"\[?\bdbo\]?\.", "", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, @"\[?(\w+)\]?\s*\(([^()]*)\)", m => functions.Contains(m.Groups[1].Value, StringComparer.OrdinalIgnoreCase)
                        ? "(SELECT * FROM " + m.Groups[1].Value + " WHERE SiteId = " + m.Groups[2].Value + ")" : m.Value);
                    using (var reader = new SqlCeCommand(sql, _db).ExecuteReader())
                    {
                        var rows = new List<T>();
                        while (reader.Read())
                        {
                            var row = Activator.CreateInstance<T>();
                            for (var i = 0; i < reader.FieldCount; i++)
                            {
                                var property = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                                if (property != null && !reader.IsDBNull(i))
                                    property.SetValue(row, Convert.ChangeType(reader.GetValue(i), Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
                            }
                            rows.Add(row);
                        }
                        return rows;
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static bool IsEntity(Type type)
        {
            return type.IsClass && type.Assembly == typeof(HostDatabase).Assembly;
        }

        private static string ColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            string name;
            return ColumnTypes.TryGetValue(type.IsEnum ? Enum.GetUnderlyingType(type) : type, out name) ? name : null;
        }

        /// <summary>Creates the table of an entity type and of the types its navigation properties reach; returns its columns.</summary>
        private List<PropertyInfo> Table(Type type)
        {
            List<PropertyInfo> columns;
            if (_tables.TryGetValue(type, out columns))
                return columns;
            var properties = type.GetProperties().Where(p => p.GetIndexParameters().Length == 0).GroupBy(p => p.Name).Select(g => g.First()).ToList();
            _tables[type] = columns = properties.Where(p => ColumnType(p.PropertyType) != null).ToList();
            if (columns.Count > 0)
                Execute("CREATE TABLE [" + new EnglishPluralizationService().Pluralize(type.Name) + "] (" + string.Join(", ", columns.Select(c => "[" + c.Name + "] " + ColumnType(c.PropertyType))) + ")");
            foreach (var property in properties)
            {
                var element = property.PropertyType.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
                var target = element ?? property.PropertyType;
                if (IsEntity(target))
                    Table(target);
            }
            return columns;
        }

        /// <summary>Inserts an entity's row, then those of the entities it reaches.</summary>
        private void Row(object entity)
        {
            if (entity == null || !IsEntity(entity.GetType()) || !_copied.Add(entity))
                return;
            var type = entity.GetType();
            var columns = Table(type);
            if (columns.Count > 0)
            {
                var insert = new SqlCeCommand("INSERT INTO [" + new EnglishPluralizationService().Pluralize(type.Name) + "] VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", _db);
                for (var i = 0; i < columns.Count; i++)
                {
                    var value = columns[i].GetValue(entity);
                    insert.Parameters.AddWithValue("@p" + i, value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value);
                }
                insert.ExecuteNonQuery();
            }
            foreach (var property in type.GetProperties().Where(p => p.GetIndexParameters().Length == 0 && ColumnType(p.PropertyType) == null))
            {
                var value = property.GetValue(entity);
                foreach (var reached in value is IEnumerable ? ((IEnumerable)value).Cast<object>() : new[] { value })
                    Row(reached);
            }
        }

        private void Execute(string sql)
        {
            new SqlCeCommand(sql, _db).ExecuteNonQuery();
        }
    }
}
