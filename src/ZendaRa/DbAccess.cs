/*
 * Wraps one SQLite connection and builds SQL text from table names, columns and values, running it
 * through shared helpers that return either a data reader or an affected-row count. Names,
 * conditions and most values are spliced in as given; the parameterized helpers bind values by
 * array index as @p0, @p1 and so on. A connection must be opened, by OpenDB or the string
 * constructor, before any query, and CloseSqlConnection releases everything held in the fields.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace ZendaRa
{
    public class DbAccess
    {
        private SqliteConnection dbConnection;

        /// <summary>
        /// Reassigned by each execute helper and disposed when its using block ends.
        /// </summary>
        private SqliteCommand dbCommand;
        /// <summary>
        /// Replaced by each reader-returning call; only the latest one is disposed by
        /// CloseSqlConnection.
        /// </summary>
        private SqliteDataReader reader;
        public DbAccess(string connectionString)
        {
            OpenDB(connectionString);
        }
        /// <summary>
        /// Leaves dbConnection null, so OpenDB must run before any query.
        /// </summary>
        public DbAccess()
        {
        }
        /// <summary>
        /// Logs and rethrows the failure; if Open throws, the unopened connection stays in
        /// dbConnection.
        /// </summary>
        public void OpenDB(string connectionString)
        {
            try
            {
                dbConnection = new SqliteConnection(connectionString);
                dbConnection.Open(); //Open connection to the database.
                UnityEngine.Debug.Log("Connected to db");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Every field is null-checked and then cleared, so repeated calls only log again.
        /// </summary>
        public void CloseSqlConnection()
        {

            if (dbCommand != null)
                dbCommand.Dispose();
            dbCommand = null;
            if (reader != null)
                reader.Dispose();
            reader = null;
            if (dbConnection != null)
                dbConnection.Close();
            dbConnection = null;
            UnityEngine.Debug.Log("Disconnected from db.");
        }

        /// <summary>
        /// The using block disposes the command on return; the reader is kept in the reader field
        /// and handed to the caller.
        /// </summary>
        public SqliteDataReader ExecuteQuery(string sqlQuery)
        {
            using (dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = sqlQuery;
                reader = dbCommand.ExecuteReader();
                return reader;
            }
        }

        private SqliteDataReader ExecuteQuery(string sqlQuery, IList<string> values)
        {
            using (dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = sqlQuery;
                for (int i = 0; i < values.Count; i++)
                {
                    dbCommand.Parameters.AddWithValue("@p" + i, values[i] ?? string.Empty);
                }
                reader = dbCommand.ExecuteReader();
                return reader;
            }
        }

        public int ExecuteNoneQuery(string sqlQuery)
        {
            using (dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = sqlQuery;
                return dbCommand.ExecuteNonQuery();
            }
        }

        private int ExecuteNoneQuery(string sqlQuery, IList<string> values)
        {
            using (dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = sqlQuery;
                for (int i = 0; i < values.Count; i++)
                {
                    dbCommand.Parameters.AddWithValue("@p" + i, values[i] ?? string.Empty);
                }
                return dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// param is appended raw: table "item" with param "WHERE lv &gt; 2" gives SELECT * FROM
        /// item WHERE lv &gt; 2.
        /// </summary>
        public SqliteDataReader ReadFullTable(string tableName, string param)
        {
            string query = "SELECT * FROM " + tableName + " " + param;
            return ExecuteQuery(query);
        }

        /// <summary>
        /// Example: column "score", table "rank", param "WHERE uid = 4" give SELECT MAX(score) FROM
        /// rank WHERE uid = 4, read back as one row.
        /// </summary>
        public SqliteDataReader ReadMaxColumnFromTable(string tableName, string columnName,string param)
        {
            string query = "SELECT MAX("+columnName+") FROM "+ tableName +" " + param;
            return ExecuteQuery(query);
        }

        /// <summary>
        /// Values go in raw and by position, so text needs its own quotes and an empty array throws
        /// at values[0]; {"3", "'gun'"} gives INSERT INTO t VALUES (3, 'gun').
        /// </summary>
        public SqliteDataReader InsertInto(string tableName, string[] values)
        {
            string query = "INSERT INTO " + tableName +
                " VALUES (" + values[0];
            for (int i = 1; i < values.Length; i++)
            {
                query += ", " + values[i];
            }
            query += ")";
            return ExecuteQuery(query);
        }

        /// <summary>
        /// 复制 tableName 中符合条件的行，并使用新的id
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="cols">Columns, the first one is the id.</param>
        /// <param name="newID">New id.</param>
        /// <param name="whereParam">Where clause.</param>
        public SqliteDataReader InsertIntoWithCopy(string tableName, string[] cols, string newID, string whereParam)
        {
            // Only cols[0] is replaced by newID in the copy: cols {id, name, lv}, newID "8",
            // whereParam "WHERE id = 2" give INSERT OR IGNORE INTO t(id, name, lv) select 8, name,
            // lv from t WHERE id = 2, skipping rows that break a uniqueness constraint.
            string query = "INSERT OR IGNORE INTO " + tableName + "(" + cols[0];
            for (int i = 1; i < cols.Length; i++)
            {
                query += ", " + cols[i];
            }

            query += ") select ";
            query += newID;
            for (int i = 1; i < cols.Length; i++)
            {
                query += ", " + cols[i];
            }
            query += " from " + tableName;

            query += " " + whereParam;
            return ExecuteQuery(query);
        }

        /// <summary>
        /// For each index i, updates count to values[i] in the row matching condition = value and
        /// aid = i, then inserts (i, value, v) by position with INSERT OR IGNORE, so the table
        /// needs those three columns in that order; the pair acts as an upsert only when a
        /// uniqueness constraint makes the insert conflict.
        /// </summary>
        public void TransactionUpdateInto(string tableName, List<int> values, string condition, string value)
        {

            using (var transaction = dbConnection.BeginTransaction())
            using (var cmd = dbConnection.CreateCommand())
                try
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        int v = values[i];
                        // Example: table "bag", values [5], condition "uid", value "7" give UPDATE
                        // OR IGNORE bag SET count=5 WHERE uid=7 and aid=0, then INSERT OR IGNORE
                        // INTO bag VALUES (0 , 7,5).
                        string query = "UPDATE OR IGNORE " + tableName +
                            " SET " + "count" + "=" + v +
                            " WHERE " + condition + "=" + value + " and aid=" + i;
                        cmd.CommandText = query;

                        cmd.ExecuteNonQuery();

                        string query1 = "INSERT OR IGNORE INTO " + tableName +
                        " VALUES (" + i + " , " + value + "," + v + ")";

                        cmd.CommandText = query1;

                        cmd.ExecuteNonQuery();

                    }
                    transaction.Commit();
                }
                catch
                {
                    // A failing statement rolls back every change from this call before the
                    // exception is rethrown.
                    transaction.Rollback();
                    throw;
                }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <returns>受影响的行数</returns>
        public int UpdateInto(string tableName, string[] cols, int[] colsvalues, string condition)
        {

            // The loop follows colsvalues.Length, so extra cols are ignored: cols {a, b}, values
            // {1, 2}, condition "id = 3" give UPDATE OR IGNORE t SET a = 1, b =2 WHERE id = 3,
            // returning the affected row count.
            string query = "UPDATE OR IGNORE " + tableName +
                " SET " + cols[0] + " = " + colsvalues[0];
            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =" + colsvalues[i];
            }
            query += " WHERE " + condition;

            return ExecuteNoneQuery(query);
        }
        /// <summary>
        /// Plain UPDATE, so a constraint violation raises an error; selectvalue is spliced raw and
        /// needs quotes if it is text.
        /// </summary>
        public SqliteDataReader UpdateInto(string tableName, string[] cols, int[] colsvalues,
            string selectkey, string selectvalue)
        {
            string query = "UPDATE " + tableName +
                            " SET " + cols[0] + " = " + colsvalues[0];

            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =" + colsvalues[i];
            }

            query += " WHERE " + selectkey + " = " + selectvalue;
            return ExecuteQuery(query);
        }


        /// <summary>
        /// Same as the int[] overload, with long values.
        /// </summary>
        public SqliteDataReader UpdateInto(string tableName, string[] cols, long[] colsvalues,
            string selectkey, string selectvalue)
        {
            string query = "UPDATE " + tableName +
                            " SET " + cols[0] + " = " + colsvalues[0];

            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =" + colsvalues[i];
            }

            query += " WHERE " + selectkey + " = " + selectvalue;
            return ExecuteQuery(query);
        }

        public int UpdateInto(string tableName, string[] cols, string[] colsvalues, string condition)
        {
            string query = "UPDATE " + tableName +
                " SET " + cols[0] + " = @p0";
            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =@p" + i;
            }
            query += " WHERE " + condition + " ";

            return ExecuteNoneQuery(query, colsvalues);
        }

        /// <summary>
        /// Values are spliced raw, for numbers or SQL expressions; text needs its own quotes.
        /// </summary>
        public int UpdateIntoValueIsNotString(string tableName, string[] cols, string[] colsvalues, string condition)
        {
            string query = "UPDATE " + tableName +
                " SET " + cols[0] + " = " + colsvalues[0];
            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =" + colsvalues[i];
            }
            query += " WHERE " + condition + " ";

            return ExecuteNoneQuery(query);
        }
        /// <summary>
        /// OR IGNORE skips a row whose change would break a constraint; this runs through the
        /// reader path, so no row count comes back.
        /// </summary>
        public SqliteDataReader UpdateOrIgnore(string tableName, string[] cols, string[] colsvalues, string condition)
        {
            string query = "UPDATE OR IGNORE " + tableName +
                " SET " + cols[0] + " = " + colsvalues[0];
            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += ", " + cols[i] + " =" + colsvalues[i];
            }
            query += " WHERE " + condition + " ";

            return ExecuteQuery(query);
        }
        /// <summary>
        /// 添加数据，已存在则忽略
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="values">Values.</param>
        public SqliteDataReader InsertOrIgnoreInto(string tableName, string[] values)
        {
            // A row conflicting with a uniqueness constraint is skipped instead of raising an
            // error.
            string query = "INSERT OR IGNORE INTO " + tableName +
                " VALUES (" + values[0];
            for (int i = 1; i < values.Length; i++)
            {
                query += ", " + values[i];
            }
            query += ")";
            return ExecuteQuery(query);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <returns>受影响的行数</returns>
        public int Delete(string tableName, string[] cols, string[] colsvalues)
        {
            // Pairs join with OR, so a row matching any pair is deleted: cols {id, id}, values
            // {"4", "9"} give DELETE FROM t WHERE id = 4 or id = 9.
            string query = "DELETE FROM " + tableName +
                " WHERE " + cols[0] + " = " + colsvalues[0];
            for (int i = 1; i < colsvalues.Length; i++)
            {
                query += " or " + cols[i] + " = " + colsvalues[i];
            }
            return ExecuteNoneQuery(query);
        }
        public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
        {
            // The check runs before any text is built, so a mismatch throws without touching the
            // database.
            if (cols.Length != values.Length)
            {
                throw new SqliteException("columns.Length != values.Length");
            }

            string query = "INSERT INTO " + tableName + "(" + cols[0];
            for (int i = 1; i < cols.Length; i++)
            {
                query += ", " + cols[i];
            }
            query += ") VALUES (@p0";
            for (int i = 1; i < values.Length; i++)
            {
                query += ", @p" + i;
            }
            query += ")";
            return ExecuteQuery(query, values);
        }

        public SqliteDataReader InsertOrIgnoreIntoSpecific(string tableName, string[] cols, string[] values)
        {
            if (cols.Length != values.Length)
            {
                throw new SqliteException("columns.Length != values.Length");
            }

            string query = "INSERT OR IGNORE INTO " + tableName + "(" + cols[0];
            for (int i = 1; i < cols.Length; i++)
            {
                query += ", " + cols[i];
            }
            query += ") VALUES (@p0";
            for (int i = 1; i < values.Length; i++)
            {
                query += ", @p" + i;
            }
            query += ")";
            return ExecuteQuery(query, values);
        }

        /// <summary>
        /// Also logs both counts on a mismatch and logs the query text before running it.
        /// </summary>
        public SqliteDataReader InsertIntoSpecific(string tableName, List<string> cols, List<string> values)
        {
            if (cols.Count != values.Count)
            {
                UnityEngine.Debug.Log("cols.lenght=" + cols.Count + "| values.length = " + values.Count);
                throw new SqliteException("columns.Length != values.Length");
            }

            string query = "INSERT INTO " + tableName + "(" + cols[0];
            for (int i = 1; i < cols.Count; i++)
            {
                query += ", " + cols[i];
            }
            query += ") VALUES (@p0";
            for (int i = 1; i < values.Count; i++)
            {
                query += ", @p" + i;
            }
            query += ")";
            UnityEngine.Debug.Log(query);
            return ExecuteQuery(query, values);
        }



        public SqliteDataReader DeleteContents(string tableName)
        {
            // No WHERE clause: every row goes, the table stays.
            string query = "DELETE FROM " + tableName;
            return ExecuteQuery(query);
        }

        public SqliteDataReader CreateTable(string name, string[] col, string[] colType)
        {
            if (col.Length != colType.Length)
            {
                throw new SqliteException("columns.Length != colType.Length");
            }

            // Example: "bag", {id, num}, {INTEGER, TEXT} give CREATE TABLE bag (id INTEGER, num
            // TEXT); SQLite raises an error if the table already exists.
            string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
            for (int i = 1; i < col.Length; i++)
            {
                query += ", " + col[i] + " " + colType[i];
            }
            query += ")";
            return ExecuteQuery(query);
        }
        public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values)
        {
            if (col.Length != operation.Length || operation.Length != values.Length)
            {
                throw new SqliteException("col.Length != operation.Length != values.Length");
            }

            // items must be non-empty; each condition joins column, operator and parameter without
            // spaces, so "lv" with ">=" gives lv>=@p0, and conditions join with AND.
            string query = "SELECT " + items[0];
            for (int i = 1; i < items.Length; i++)
            {
                query += ", " + items[i];
            }

            // With no conditions there is no WHERE, and the empty values array binds nothing.
            if (col.Length == 0)
            {
                query += " FROM " + tableName;
            }
            else
            {
                query += " FROM " + tableName + " WHERE " + col[0] + operation[0] + "@p0 ";
                for (int i = 1; i < col.Length; i++)
                {
                    query += " AND " + col[i] + operation[i] + "@p" + i + " ";
                }
            }


       
            return ExecuteQuery(query, values);
        }

        public string GetLastInsertRowId()
        {
            // last_insert_rowid gives the rowid of this connection's latest successful INSERT, or
            // 0 if none, returned as decimal text.
            string query = "select last_insert_rowid()";

            using (dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = query;
                long lastId = (long)dbCommand.ExecuteScalar();
                return lastId.ToString();
            }
        }
    }
}
