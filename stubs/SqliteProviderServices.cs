// Stand-in for SQL Server, which can't be had here: EF6 provider services for SQLite (Mono.Data.Sqlite). EF's own
// SQL Server generator writes the SQL; this rewrites the few T-SQL forms it emits that SQLite lacks and runs the
// text on SQLite. Registered for the invariant name "Mono.Data.Sqlite" in Web.config.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace WOYM_Project_.Stubs
{
    public class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest("2008");
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand sql = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var command = new SqliteCommand(ToSqlite(sql.CommandText));
            foreach (DbParameter parameter in sql.Parameters)
            {
                // Only name and value are copied; type, size and direction are dropped.
                command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
            }
            return CreateCommandDefinition(command);
        }

        private static string ToSqlite(string sql)
        {
            sql = Regex.Replace(sql, @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
            sql = Regex.Replace(Regex.Replace(sql, "^INSERT ", "INSERT INTO "), "^DELETE ", "DELETE FROM ");
            sql = Regex.Replace(sql, @"\)\s+SELECT \[", ");\nSELECT [");
            return sql.Replace("[dbo].", "").Replace("@@ROWCOUNT", "changes()").Replace("scope_identity()", "last_insert_rowid()");
        }
    }
}
