// Stands in for SQL Server Compact and its EF6 provider: the provider manifest of the SQLite
// stand-in (store types and the mapping between them and the EDM primitive types).
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Text;
using System.Xml;

namespace SqlServerCeStandIn
{
    /// <summary>
    /// Store types from SqliteProviderManifest.xml. Each EDM primitive maps to one store type;
    /// timestamp and rowversion are the 8-byte row versions that the provider stamps on write.
    /// </summary>
    internal sealed class SqliteProviderManifest : DbXmlEnabledProviderManifest
    {
        internal const string Token = "SQLite";
        internal const char LikeEscape = '~';

        public SqliteProviderManifest() : base(OpenXml())
        {
        }

        private static XmlReader OpenXml()
        {
            var stream = typeof(SqliteProviderManifest).Assembly
                .GetManifestResourceStream("SqlServerCeStandIn.SqliteProviderManifest.xml");
            return XmlReader.Create(stream);
        }

        /// <summary>Store type to EDM type, carrying the length, precision and scale facets.</summary>
        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (storeType == null) throw new ArgumentNullException(nameof(storeType));
            var name = storeType.EdmType.Name.ToLowerInvariant();
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            switch (name)
            {
                case "nvarchar":
                    var length = MaxLength(storeType);
                    return length == null
                        ? TypeUsage.CreateStringTypeUsage(edm, true, false)
                        : TypeUsage.CreateStringTypeUsage(edm, true, false, length.Value);
                case "blob":
                    var blobLength = MaxLength(storeType);
                    return blobLength == null
                        ? TypeUsage.CreateBinaryTypeUsage(edm, false)
                        : TypeUsage.CreateBinaryTypeUsage(edm, false, blobLength.Value);
                case "timestamp":
                case "rowversion":
                    return TypeUsage.CreateBinaryTypeUsage(edm, true, 8);
                case "decimal":
                    if (storeType.Facets.TryGetValue("Precision", false, out var p) && !p.IsUnbounded && p.Value != null
                        && storeType.Facets.TryGetValue("Scale", false, out var s) && !s.IsUnbounded && s.Value != null)
                        return TypeUsage.CreateDecimalTypeUsage(edm, (byte)p.Value, (byte)s.Value);
                    return TypeUsage.CreateDecimalTypeUsage(edm);
                case "datetime":
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        /// <summary>EDM type to store type, carrying the length, precision and scale facets.</summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            if (edmType == null) throw new ArgumentNullException(nameof(edmType));
            if (!(edmType.EdmType is PrimitiveType primitive))
                throw new ProviderIncompatibleException("The SQLite stand-in has no store type for " + edmType.EdmType.FullName + ".");
            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return Default("bit");
                case PrimitiveTypeKind.Byte: return Default("tinyint");
                case PrimitiveTypeKind.Int16: return Default("smallint");
                case PrimitiveTypeKind.Int32: return Default("int");
                // Int64 maps to the store type integer here, while SQL Server Compact's provider
                // manifest maps it to bigint.
                case PrimitiveTypeKind.Int64: return Default("integer");
                case PrimitiveTypeKind.Single: return Default("real");
                case PrimitiveTypeKind.Double: return Default("float");
                case PrimitiveTypeKind.Guid: return Default("uniqueidentifier");
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(Store("datetime"), null);
                case PrimitiveTypeKind.Decimal:
                    if (edmType.Facets.TryGetValue("Precision", false, out var p) && !p.IsUnbounded && p.Value != null
                        && edmType.Facets.TryGetValue("Scale", false, out var s) && !s.IsUnbounded && s.Value != null)
                        return TypeUsage.CreateDecimalTypeUsage(Store("decimal"), (byte)p.Value, (byte)s.Value);
                    return TypeUsage.CreateDecimalTypeUsage(Store("decimal"), 18, 0);
                case PrimitiveTypeKind.String:
                    var length = MaxLength(edmType);
                    return length == null
                        ? TypeUsage.CreateStringTypeUsage(Store("nvarchar"), true, false)
                        : TypeUsage.CreateStringTypeUsage(Store("nvarchar"), true, false, length.Value);
                // Binary maps to blob here, while SQL Server Compact's provider manifest uses
                // varbinary, or image for long values.
                case PrimitiveTypeKind.Binary:
                    var binLength = MaxLength(edmType);
                    return binLength == null
                        ? TypeUsage.CreateBinaryTypeUsage(Store("blob"), false)
                        : TypeUsage.CreateBinaryTypeUsage(Store("blob"), false, binLength.Value);
                default:
                    throw new ProviderIncompatibleException("The SQLite stand-in has no store type for " + primitive.PrimitiveTypeKind + ".");
            }
        }

        private PrimitiveType Store(string name) => StoreTypeNameToStorePrimitiveType[name];

        private TypeUsage Default(string name) => TypeUsage.CreateDefaultTypeUsage(Store(name));

        private static int? MaxLength(TypeUsage type)
        {
            if (type.Facets.TryGetValue("MaxLength", false, out var facet) && !facet.IsUnbounded && facet.Value != null)
                return (int)facet.Value;
            return null;
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("The SQLite stand-in has no " + informationType + ".");
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = LikeEscape;
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            if (argument == null) throw new ArgumentNullException(nameof(argument));
            var sb = new StringBuilder(argument.Length);
            foreach (var c in argument)
            {
                if (c == '%' || c == '_' || c == LikeEscape) sb.Append(LikeEscape);
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override bool SupportsInExpression() => true;
    }
}
