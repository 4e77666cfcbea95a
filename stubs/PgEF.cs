// Stand-in: an Entity Framework 6 provider for PostgreSQL that hands every command to Npgsql.
// No such provider is served here; this one covers only what the site makes Entity Framework call:
// the manifest, insert and query trees, and database exists / create / create script / delete.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace PgEF
{
    public class PgProviderServices : DbProviderServices
    {
        public static readonly PgProviderServices Instance = new PgProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => "pg";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new PgManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree)
        {
            var sql = new PgSql();
            foreach (var p in tree.Parameters) sql.Add(p.Key, p.Value, DBNull.Value);
            // Only insert and query trees are turned into SQL here; an update, delete or function
            // tree fails the cast to DbQueryCommandTree, whereas a full Entity Framework 6
            // provider builds commands for all of them.
            sql.Command.CommandText = tree is DbInsertCommandTree insert ? sql.Insert(insert) : sql.Rel(((DbQueryCommandTree)tree).Query);
            return CreateCommandDefinition(sql.Command);
        }

        /// <summary>
        /// The commandTimeout argument is ignored in this stub, and in the create and delete
        /// overrides too; a full provider applies it to the commands it runs.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
            => (long)OnPostgres(connection, "SELECT count(*) FROM pg_database WHERE datname = @name") == 1;

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            OnPostgres(connection, "CREATE DATABASE \"{0}\"");
            using (var conn = new NpgsqlConnection(connection.ConnectionString))
            using (var cmd = new NpgsqlCommand(DbCreateDatabaseScript(null, storeItemCollection), conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
            => string.Concat(storeItemCollection.GetItems<EntityContainer>().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()).Select(s =>
                $"CREATE TABLE {PgSql.Q(s.Table)} ({string.Join(", ", s.ElementType.Properties.Select(p => PgSql.Q(p.Name) + " " + (p.IsStoreGeneratedIdentity ? "serial" : p.TypeUsage.EdmType.Name) + (p.Nullable ? "" : " NOT NULL")))}, PRIMARY KEY ({string.Join(", ", s.ElementType.KeyMembers.Select(k => PgSql.Q(k.Name)))}));\n"));

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            NpgsqlConnection.ClearPool((NpgsqlConnection)connection);
            OnPostgres(connection, "DROP DATABASE \"{0}\"");
        }

        // Runs one statement on the maintenance database; {0} and @name are the connection's database.
        static object OnPostgres(DbConnection connection, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString);
            var name = builder.Database;
            builder.Database = "postgres";
            using (var conn = new NpgsqlConnection(builder.ConnectionString))
            using (var cmd = new NpgsqlCommand(string.Format(sql, name), conn))
            {
                cmd.Parameters.AddWithValue("name", name);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }

    class PgManifest : DbXmlEnabledProviderManifest
    {
        const string Lengths = @"<MaxLength Minimum=""1"" Maximum=""1073741823"" DefaultValue=""1073741823"" Constant=""false""/><FixedLength DefaultValue=""false"" Constant=""true""/>";
        /// <summary>
        /// The manifest names just four store types, so properties of other kinds, such as dates or
        /// decimals, have no mapping here, unlike a full PostgreSQL provider.
        /// </summary>
        const string Xml = @"<ProviderManifest Namespace=""PG"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest""><Types>
<Type Name=""int4"" PrimitiveTypeKind=""Int32""/><Type Name=""bool"" PrimitiveTypeKind=""Boolean""/>
<Type Name=""text"" PrimitiveTypeKind=""String""><FacetDescriptions>" + Lengths + @"<Unicode DefaultValue=""true"" Constant=""true""/></FacetDescriptions></Type>
<Type Name=""bytea"" PrimitiveTypeKind=""Binary""><FacetDescriptions>" + Lengths + "</FacetDescriptions></Type></Types></ProviderManifest>";

        public PgManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        /// <summary>
        /// Null is returned for every information type, so no store schema definition or mapping is
        /// offered, unlike a full provider manifest, which supplies them.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) => null;

        public override TypeUsage GetEdmType(TypeUsage storeType) => Usage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        public override TypeUsage GetStoreType(TypeUsage edmType) => Usage(GetStoreTypes().First(t => t.PrimitiveTypeKind == ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind));

        static TypeUsage Usage(PrimitiveType type)
            => type.PrimitiveTypeKind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(type, true, false)
            : type.PrimitiveTypeKind == PrimitiveTypeKind.Binary ? TypeUsage.CreateBinaryTypeUsage(type, false)
            : TypeUsage.CreateDefaultTypeUsage(type);
    }

    // Writes PostgreSQL for a command tree; every relational input is nested as (SELECT …) AS "variable".
    class PgSql
    {
        public readonly NpgsqlCommand Command = new NpgsqlCommand();
        readonly Dictionary<string, string> groupVariables = new Dictionary<string, string>();
        /// <summary>
        /// Only these comparison and logic operators and subtraction are mapped; addition,
        /// multiplication, division or modulo reach a missing key, which a full provider
        /// translates.
        /// </summary>
        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            [DbExpressionKind.Equals] = "=", [DbExpressionKind.NotEquals] = "<>", [DbExpressionKind.LessThan] = "<",
            [DbExpressionKind.LessThanOrEquals] = "<=", [DbExpressionKind.GreaterThan] = ">", [DbExpressionKind.GreaterThanOrEquals] = ">=",
            [DbExpressionKind.And] = "AND", [DbExpressionKind.Or] = "OR", [DbExpressionKind.Minus] = "-",
        };

        public static string Q(string name) => "\"" + name + "\"";

        public string Add(string name, TypeUsage type, object value)
        {
            Command.Parameters.Add(new NpgsqlParameter(name, value) { DbType = (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString()) });
            return "@" + name;
        }

        public string Insert(DbInsertCommandTree tree)
        {
            var set = tree.SetClauses.Cast<DbSetClause>().ToList();
            return $"INSERT INTO {Q(((DbScanExpression)tree.Target.Expression).Target.Table)} AS {Q(tree.Target.VariableName)} ({string.Join(", ", set.Select(c => Q(((DbPropertyExpression)c.Property).Property.Name)))}) VALUES ({string.Join(", ", set.Select(c => Sql(c.Value)))})"
                + (tree.Returning == null ? "" : " RETURNING " + Named(((DbNewInstanceExpression)tree.Returning).Arguments.Select(Sql), tree.Returning.ResultType));
        }

        public string Rel(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan: return "SELECT * FROM " + Q(scan.Target.Table);
                case DbFilterExpression filter: return $"SELECT * FROM {From(filter.Input.Expression, filter.Input.VariableName)} WHERE {Sql(filter.Predicate)}";
                case DbProjectExpression project: return $"SELECT {Named(((DbNewInstanceExpression)project.Projection).Arguments.Select(Sql), project.Projection.ResultType)} FROM {From(project.Input.Expression, project.Input.VariableName)}";
                case DbSortExpression sort: return $"SELECT * FROM {From(sort.Input.Expression, sort.Input.VariableName)} ORDER BY {string.Join(", ", sort.SortOrder.Select(k => Sql(k.Expression) + (k.Ascending ? "" : " DESC")))}";
                case DbLimitExpression limit: return $"SELECT * FROM {From(limit.Argument, "Limit")} LIMIT {Sql(limit.Limit)}";
                case DbGroupByExpression group:
                    groupVariables[group.Input.GroupVariableName] = group.Input.VariableName;
                    var aggregates = group.Aggregates.Cast<DbFunctionAggregate>().Select(a => a.Function.Name.ToUpperInvariant() + "(" + Sql(a.Arguments[0]) + ")");
                    return $"SELECT {Named(aggregates, ((CollectionType)group.ResultType.EdmType).TypeUsage)} FROM {From(group.Input.Expression, group.Input.VariableName)}";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string From(DbExpression input, string variable) => "(" + Rel(input) + ") AS " + Q(variable);

        static string Named(IEnumerable<string> columns, TypeUsage row)
            => string.Join(", ", columns.Zip(((RowType)row.EdmType).Properties, (c, p) => c + " AS " + Q(p.Name)));

        string Sql(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression property: return Sql(property.Instance) + "." + Q(property.Property.Name);
                case DbVariableReferenceExpression variable: return Q(groupVariables.TryGetValue(variable.VariableName, out var input) ? input : variable.VariableName);
                case DbNullExpression _: return "NULL";
                case DbParameterReferenceExpression parameter: return "@" + parameter.ParameterName;
                case DbConstantExpression constant: return Add("c" + Command.Parameters.Count, constant.ResultType, constant.Value);
                case DbIsNullExpression isNull: return $"({Sql(isNull.Argument)} IS NULL)";
                case DbBinaryExpression binary: return $"({Sql(binary.Left)} {Operators[e.ExpressionKind]} {Sql(binary.Right)})";
                case DbArithmeticExpression arithmetic: return $"({Sql(arithmetic.Arguments[0])} {Operators[e.ExpressionKind]} {Sql(arithmetic.Arguments[1])})";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }
    }
}
