using Dapper;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace DALTATO.Dapper
{
    public static class DapperDataLayer
    {
        /// <summary>Opens a connection on the connection string and runs the query.</summary>
        public static List<T> Query<T>(string connectionString, string sql, object param)
        {
            using var connection = new SqlConnection(connectionString);
            return connection.Query<T>(sql, param).ToList();
        }
    }
}
