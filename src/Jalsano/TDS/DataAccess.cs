using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Mono.Data.Sqlite;

namespace Jalsano.TDS.DataAccess
{
    /// <summary>The SQLite database that the facades share. Values go in as @p0, @p1, … in order.</summary>
    public static class Db
    {
        // The deductions' quarter of the financial year: April to June is 1, January to March is 4.
        public const string Quarter = "((CAST(strftime('%m', d.DeductionDate) AS INTEGER) + 8) % 12 / 3 + 1)";

        private static SqliteConnection Open()
        {
            var connectionString = ConfigurationManager.ConnectionStrings["TDS"].ConnectionString
                .Replace("|DataDirectory|", Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data"));
            var connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
            return command;
        }

        /// <summary>The rows, in a table that belongs to a DataSet.</summary>
        public static DataTable Query(string sql, params object[] values)
        {
            var dataSet = new DataSet();
            using (var connection = Open())
            using (var command = Command(connection, sql, values))
                new SqliteDataAdapter(command).Fill(dataSet);
            return dataSet.Tables[0];
        }

        /// <summary>Each row as a T whose properties take the columns of the same name.</summary>
        public static List<T> Query<T>(string sql, params object[] values) where T : new()
        {
            var table = Query(sql, values);
            var properties = typeof(T).GetProperties().Where(p => table.Columns.Contains(p.Name)).ToList();
            return table.AsEnumerable().Select(row =>
            {
                var item = new T();
                foreach (var property in properties.Where(p => row[p.Name] != DBNull.Value))
                    property.SetValue(item, Convert.ChangeType(row[property.Name], property.PropertyType));
                return item;
            }).ToList();
        }

        /// <summary>The first column of each row as a line of text.</summary>
        public static List<string> Lines(string sql, params object[] values)
        {
            return Query(sql, values).AsEnumerable().Select(row => Convert.ToString(row[0])).ToList();
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        public static DataSet AsDataSet(params DataTable[] tables)
        {
            var dataSet = new DataSet();
            foreach (var table in tables)
            {
                table.DataSet?.Tables.Remove(table);
                table.TableName = "Table" + dataSet.Tables.Count;
                dataSet.Tables.Add(table);
            }
            return dataSet;
        }

        /// <summary>The first day of a month (1 to 12) of the signed-in financial year.</summary>
        public static DateTime MonthStart(int month)
        {
            int year = Convert.ToInt32(SessionHelper.Current.FinYear);
            return new DateTime(month < 4 ? year + 1 : year, month, 1);
        }

        /// <summary>The first day of the signed-in financial year.</summary>
        public static DateTime YearStart()
        {
            return MonthStart(4);
        }
    }
}
