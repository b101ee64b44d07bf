// Stand-in for the provider manifest of SQL Server Compact under Entity Framework 6: System.Data.SQLite.EF6's
// manifest plus the SQL Server Compact store types that the entities name (ntext, image, numeric).
namespace System.Data.SqlServerCe
{
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    internal sealed class SqlCeProviderManifest : DbXmlEnabledProviderManifest
    {
        private static readonly Lazy<string> ManifestXml = new Lazy<string>(BuildManifestXml);

        internal SqlCeProviderManifest(DbProviderManifest sqlite)
            : base(XmlReader.Create(new StringReader(ManifestXml.Value)))
        {
            Sqlite = sqlite;
        }

        /// <summary>The SQLite manifest that SQL generation works with.</summary>
        internal DbProviderManifest Sqlite { get; private set; }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edmType = PrimitiveType.GetEdmPrimitiveType(kind);
            Facet facet;
            // Strings always map as Unicode and variable-length, and binaries as variable-length
            // with no maximum length, whatever the store type's name. SQL Server Compact's
            // manifest keeps nchar and binary fixed-length.
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    return storeType.Facets.TryGetValue("MaxLength", false, out facet) && !facet.IsUnbounded && facet.Value is int
                               ? TypeUsage.CreateStringTypeUsage(edmType, true, false, (int)facet.Value)
                               : TypeUsage.CreateStringTypeUsage(edmType, true, false);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(edmType, false);
                case PrimitiveTypeKind.Decimal:
                    Facet scale;
                    return storeType.Facets.TryGetValue("Precision", false, out facet) && facet.Value is byte && storeType.Facets.TryGetValue("Scale", false, out scale) && scale.Value is byte
                               ? TypeUsage.CreateDecimalTypeUsage(edmType, (byte)facet.Value, (byte)scale.Value)
                               : TypeUsage.CreateDecimalTypeUsage(edmType);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edmType);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var sqliteUsage = Sqlite.GetStoreType(edmType);
            var storeType = GetStoreTypes().Single(t => t.Name == sqliteUsage.EdmType.Name);
            return TypeUsage.Create(storeType, sqliteUsage.Facets);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            return Sqlite.GetInformation(informationType);
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            return Sqlite.SupportsEscapingLikeArgument(out escapeCharacter);
        }

        public override string EscapeLikeArgument(string argument)
        {
            return Sqlite.EscapeLikeArgument(argument);
        }

        private static string BuildManifestXml()
        {
            string xml;
            using (var stream = typeof(System.Data.SQLite.EF6.SQLiteProviderFactory).Assembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml"))
            using (var reader = new StreamReader(stream))
                xml = reader.ReadToEnd();

            var document = XDocument.Parse(xml);
            var types = document.Root.Elements().Single(e => e.Name.LocalName == "Types");
            foreach (var alias in new[] { Tuple.Create("ntext", "nvarchar"), Tuple.Create("image", "blob"), Tuple.Create("numeric", "decimal") })
            {
                var copy = new XElement(types.Elements().Single(e => (string)e.Attribute("Name") == alias.Item2));
                copy.SetAttributeValue("Name", alias.Item1);
                types.Add(copy);
            }
            return document.ToString();
        }
    }
}
