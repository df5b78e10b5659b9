// Stand-in for SQL Server's client, which can't be had here: a SqlConnection is a SQLite
// connection. A stored procedure call "exec Name @Param = value, ..." is run as a select from
// the view Name filtered on its columns Param; no other T-SQL is translated.
using Microsoft.Data.Sqlite;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string connectionString) : base(connectionString)
        {
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }
    }

    public class SqlCommand : SqliteCommand
    {
        private static readonly Regex Exec = new Regex(@"^\s*exec\s+(\w+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Argument = new Regex(@"@(\w+)\s*=\s*('[^']*'|[^,\s]+)");

        public override string CommandText
        {
            get => base.CommandText;
            set => base.CommandText = Translate(value);
        }

        private static string Translate(string sql)
        {
            var exec = Exec.Match(sql ?? "");
            if (!exec.Success)
                return sql;
            var filters = Argument.Matches(exec.Groups[2].Value).Select(a => $"{a.Groups[1].Value} = {a.Groups[2].Value}").ToList();
            return $"SELECT * FROM {exec.Groups[1].Value}" + (filters.Count > 0 ? " WHERE " + string.Join(" AND ", filters) : "");
        }
    }
}
