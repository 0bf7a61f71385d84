// Stand-in for the framework's data layer (Welririx.Core.Data): search operatives turned into a parameterized
// SQL WHERE, and the SQLite file (Mono.Data.Sqlite) whose path is the setting "Database" in web.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator
    {
        Equal,
        LessOrEqual,
        GreaterThan,
        IsNull,
        Like
    }

    public enum Concatinator
    {
        And,
        Or
    }

    /// <summary>
    /// Names an entity's table; on its own it adds no condition, so it selects every record.
    /// </summary>
    public class IDOperative
    {
        public IDOperative(string entity, string table)
        {
            Entity = entity;
            Table = table;
        }

        protected IDOperative()
        {
        }

        public string Entity { get; protected set; }
        public string Table { get; protected set; }
        public object Value { get; set; }
        public Concatinator Concatinator { get; protected set; }

        internal virtual string ToSql(List<object> values)
        {
            return "1=1";
        }
    }

    /// <summary>
    /// A condition on a common ID "Entity.Path", where Path is a column of the entity's view.
    /// </summary>
    public class IDOperativeByCommonID : IDOperative
    {
        public IDOperativeByCommonID(string entity, string qualifiedCommonID, ComparisonOperator comparison, object value)
        {
            Entity = entity;
            QualifiedCommonID = qualifiedCommonID;
            Comparison = comparison;
            Value = value;
        }

        public string QualifiedCommonID { get; set; }
        public ComparisonOperator Comparison { get; private set; }

        internal string Column
        {
            get { return "\"" + QualifiedCommonID.Substring(QualifiedCommonID.IndexOf('.') + 1) + "\""; }
        }

        internal override string ToSql(List<object> values)
        {
            if (Comparison == ComparisonOperator.IsNull)
                return Column + " IS NULL";
            values.Add(Value);
            string parameter = "@p" + (values.Count - 1);
            switch (Comparison)
            {
                case ComparisonOperator.LessOrEqual: return Column + " <= " + parameter;
                case ComparisonOperator.GreaterThan: return Column + " > " + parameter;
                case ComparisonOperator.Like: return Column + " LIKE " + parameter + " || '%'";
                default: return Column + " = " + parameter;
            }
        }
    }

    /// <summary>
    /// A bracketed group: its members joined by the inner concatinator, the group joined to what stands
    /// before it by the outer one.
    /// </summary>
    public class IDOpNestCollection : IDOperative
    {
        private readonly DBOperativeCollection m_Nest;
        private readonly Concatinator m_Inner;

        public IDOpNestCollection(DBOperativeCollection nest, Concatinator inner, Concatinator outer)
        {
            m_Nest = nest;
            m_Inner = inner;
            Concatinator = outer;
        }

        internal override string ToSql(List<object> values)
        {
            return "(" + m_Nest.ToSql(values, m_Inner) + ")";
        }
    }

    public class DBOperativeCollection : List<IDOperative>
    {
        /// <summary>
        /// The SQL condition; each value goes into values and is named @p and its index.
        /// </summary>
        internal string ToSql(List<object> values, Concatinator? join)
        {
            string sql = "";
            foreach (IDOperative op in this)
            {
                if (sql.Length > 0)
                    sql += " " + (join ?? op.Concatinator) + " ";
                sql += op.ToSql(values);
            }
            return sql.Length == 0 ? "1=1" : sql;
        }
    }

    /// <summary>
    /// The SQLite file. A new file gets the schema file named by the setting "DatabaseSchema".
    /// A constraint failure gives a Result with code 6012.
    /// </summary>
    public static class Database
    {
        public const long ConstraintViolation = 6012;

        public static List<Dictionary<string, object>> Select(string view, DBOperativeCollection wheres, DBOperativeCollection orderbys, int maxRecords)
        {
            List<object> values = new List<object>();
            string sql = "SELECT * FROM \"" + view + "\" WHERE " + wheres.ToSql(values, null);
            List<string> order = new List<string>();
            foreach (IDOperative op in orderbys ?? new DBOperativeCollection())
                order.Add(((IDOperativeByCommonID)op).Column);
            if (order.Count > 0)
                sql += " ORDER BY " + string.Join(", ", order);
            if (maxRecords > 0)
                sql += " LIMIT " + maxRecords;
            return Select(sql, values.ToArray());
        }

        public static List<Dictionary<string, object>> Select(string sql, params object[] values)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using (SqliteConnection connection = Open())
            using (SqliteDataReader reader = Command(connection, sql, values).ExecuteReader())
            {
                while (reader.Read())
                {
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static Result Execute(string sql, params object[] values)
        {
            int key;
            return Execute(out key, sql, values);
        }

        /// <summary>Runs a statement; key is the row ID that an insert gave.</summary>
        public static Result Execute(out int key, string sql, params object[] values)
        {
            key = 0;
            try
            {
                using (SqliteConnection connection = Open())
                {
                    Command(connection, sql, values).ExecuteNonQuery();
                    key = Convert.ToInt32(Command(connection, "SELECT last_insert_rowid()").ExecuteScalar());
                }
                return Result.Success;
            }
            catch (SqliteException ex)
            {
                long code = ex.ErrorCode == SQLiteErrorCode.Constraint ? ConstraintViolation : 6000;
                return new Result(code, ResultSeverity.Error, ex.Message);
            }
        }

        private static SqliteConnection Open()
        {
            string path = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["Database"]);
            bool isNew = !File.Exists(path);
            SqliteConnection connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            if (isNew)
            {
                string schema = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["DatabaseSchema"]);
                Command(connection, File.ReadAllText(schema)).ExecuteNonQuery();
            }
            Command(connection, "PRAGMA foreign_keys = ON").ExecuteNonQuery();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                if (value is DateTime)
                    value = ((DateTime)value).ToString("yyyy-MM-dd");
                else if (value is decimal)
                    value = (double)(decimal)value;
                command.Parameters.Add(new SqliteParameter("@p" + i, value ?? DBNull.Value));
            }
            return command;
        }
    }
}
