/*
 * Runs the program's SQL against MariaDB through MySqlConnector, opening and closing a new
 * connection on each call. Every call passes its SQL through Adapt and copies only the name and
 * value of each SqlParameter onto the MySQL command, so callers keep writing SQL Server text with
 * SqlClient parameters. Query always returns at least one table, and GetSingle reports no row and
 * a null value alike as null.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace GARVOZA.DBUtility
{
    /// <summary>
    /// Database access of the WCS: one connection per call, so the timer threads can call it at once.
    /// The program's SQL is written for SQL Server; Adapt turns the few T-SQL forms it uses into MariaDB's.
    /// </summary>
    public static class DbHelperSQL
    {
        /// <summary>
        /// Read when the class is first used; without a WCS connection string, that first use
        /// fails.
        /// </summary>
        public static string ConnectionString = ConfigurationManager.ConnectionStrings["WCS"].ConnectionString;

        private static readonly Regex StringLiteral = new Regex("'(?:[^']|'')*'", RegexOptions.Compiled);
        private static readonly Regex TopN = new Regex(@"^\s*select\s+top\s+(\d+)\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*delete\s+(?!from\b)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex Dbo = new Regex(@"\bdbo\.", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Splits a number stuck to a keyword, so F_Status=1and becomes 1 and. A number that
        /// follows a word character or a dot is left alone, so col1and stays as it is.
        /// </summary>
        private static readonly Regex NumberIntoKeyword = new Regex(@"(?<![\w.])(\d+)(and|or|order|group|where)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex StringConcat = new Regex(@"(\b[A-Za-z_][\w.]*)\s*\+\s*('(?:[^']|'')*')", RegexOptions.Compiled);

        /// <summary>Rewrites the T-SQL forms of the program for MariaDB; string literals stay as they are.</summary>
        public static string Adapt(string sql)
        {
            string limit = null;
            Match top = TopN.Match(sql);
            if (top.Success)
            {
                limit = top.Groups[1].Value;
                // Example: select top 1 * from T becomes select * from T here, and limit 1 is
                // added at the end.
                sql = sql.Substring(0, top.Index) + "select " + sql.Substring(top.Index + top.Length);
            }
            // Only a delete at the very start gains from, so delete T_Monitor_Task where ...
            // becomes delete from T_Monitor_Task where ...
            sql = DeleteWithoutFrom.Replace(sql, "delete from ", 1);
            sql = StringConcat.Replace(sql, "CONCAT($1,$2)");
            // Change only the text between the string literals
            string[] literals = StringLiteral.Matches(sql).Cast<Match>().Select(m => m.Value).ToArray();
            // The pattern has no capture groups, so Split yields one part more than there are
            // literals, and parts[i + 1] is the text after literals[i].
            string[] parts = StringLiteral.Split(sql);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = NumberIntoKeyword.Replace(Dbo.Replace(parts[i], ""), "$1 $2");
            }
            string adapted = parts[0];
            for (int i = 0; i < literals.Length; i++)
            {
                adapted += literals[i] + parts[i + 1];
            }
            if (limit != null)
            {
                // A trailing semicolon is dropped first so that limit lands inside the statement:
                // select top 5 a from t; ends as select a from t limit 5.
                adapted = adapted.TrimEnd().TrimEnd(';') + " limit " + limit;
            }
            return adapted;
        }

        private static MySqlCommand NewCommand(MySqlConnection connection, string sql, SqlParameter[] parameters)
        {
            MySqlCommand command = new MySqlCommand(Adapt(sql), connection);
            if (parameters != null)
            {
                foreach (SqlParameter p in parameters)
                {
                    // A null Value is sent as SQL NULL.
                    command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
                }
            }
            return command;
        }

        public static DataSet Query(string sql, params SqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                DataSet ds = new DataSet();
                new MySqlDataAdapter(NewCommand(connection, sql, parameters)).Fill(ds, "ds");
                // Fill adds no table for a statement without a result set, so an empty ds table
                // keeps callers' Tables[0] valid.
                if (ds.Tables.Count == 0)
                {
                    ds.Tables.Add("ds");
                }
                return ds;
            }
        }

        public static int ExecuteSql(string sql, params SqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                return NewCommand(connection, sql, parameters).ExecuteNonQuery();
            }
        }

        public static object GetSingle(string sql, params SqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                object obj = NewCommand(connection, sql, parameters).ExecuteScalar();
                return obj == null || obj is DBNull ? null : obj;
            }
        }

        /// <summary>True when the query returns a row whose first value is neither null nor 0.</summary>
        public static bool Exists(string sql, params SqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                object obj = NewCommand(connection, sql, parameters).ExecuteScalar();
                // The value is compared as text, so an integer 0 or the string 0 gives false.
                return !(obj == null || obj is DBNull || obj.ToString() == "0");
            }
        }
    }
}
