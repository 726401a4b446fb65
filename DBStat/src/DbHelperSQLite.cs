/*
 * Wraps the SQLite database under the application's Plugins\DBStat folder in static helpers that
 * each open their own connection from connectionString, run one statement or a batch, and close
 * again. Non-query, scalar, reader and DataSet calls come in a plain-text form and a parameterized
 * form. The parameterized ones go through PrepareCommand, which opens the connection, attaches an
 * optional transaction and copies the parameters onto the command. Exists and GetMaxID are built
 * on GetSingle. Every executing helper except ExecuteSqlTran(Hashtable) catches SQLiteException
 * and rethrows a plain Exception holding only its message, so callers cannot catch SQLiteException
 * by type.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;

namespace DBStat
{
    /// <summary>
    /// Holds no per-instance data: every helper is static, and abstract keeps the class from being
    /// instantiated directly. The connection string is built from the startup folder when the class
    /// is first used. Because it is a public static field, reassigning it redirects every later
    /// call.
    /// </summary>
    public abstract class DbHelperSQLite
    {
        //数据库连接字符串(” ）.
        public static string connectionString = "datasource =" + System.Windows.Forms.Application.StartupPath + "\\Plugins\\DBStat\\itemdrop.db";
        public DbHelperSQLite()
        {
        }

        #region 公用方法
        /// <summary>
        /// 得到最大值
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public static int GetMaxID(string FieldName, string TableName)
        {
            // On an empty table max() is NULL, and NULL+1 stays NULL; GetSingle turns that into
            // null, so the method returns 1. With a current maximum of 41 the query yields 42.
            // Field and table names go into the SQL text as they are, so they must be valid
            // identifiers.
            string strsql = "select max(" + FieldName + ")+1 from " + TableName;
            object obj = DbHelperSQLite.GetSingle(strsql);
            if (obj == null)
            {
                return 1;
            }
            else
            {
                // int.Parse on the text form throws if the value is not an integer within int
                // range.
                return int.Parse(obj.ToString());
            }
        }
        /// <summary>
        /// 查询数据库中是否存在指定的值
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>若存在的话返回true,若不存在的话返回false</returns>
        public static bool Exists(string strSql)
        {
            // A scalar that is null, DBNull or parses to 0 counts as absent. Any other integer,
            // negatives included, counts as present. Non-integer text makes int.Parse throw.
            object obj = DbHelperSQLite.GetSingle(strSql);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 查询数据库中是否存在指定的值
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <param name="cmdParms">参数</param>
        /// <returns>若存在的话返回true,若不存在的话返回false</returns>
        public static bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            // Same rule as the plain overload, with the parameters bound through the parameterized
            // GetSingle.
            object obj = DbHelperSQLite.GetSingle(strSql, cmdParms);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region 执行简单SQL语句

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString)
        {
            // Each call opens a fresh connection; the using blocks dispose command and connection
            // on every exit path, including the rethrow below.
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (SQLiteException E)
                    {
                        connection.Close();
                        // Only the message is passed on; the original exception type and stack
                        // trace are not.
                        throw new Exception(E.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 执行多条SQL语句，实现数据库事务。
        /// </summary>
        /// <param name="SQLStringList">多条SQL语句</param>		
        public static void ExecuteSqlTran(ArrayList SQLStringList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = conn;
                // All statements share one command and one transaction. Either all are committed,
                // or a SQLiteException rolls back every statement already run.
                SQLiteTransaction tx = conn.BeginTransaction();
                cmd.Transaction = tx;
                try
                {
                    for (int n = 0; n < SQLStringList.Count; n++)
                    {
                        string strsql = SQLStringList[n].ToString();
                        // Entries whose trimmed text is empty or one character long, such as a
                        // lone ';', are skipped instead of executed.
                        if (strsql.Trim().Length > 1)
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tx.Commit();
                }
                catch (SQLiteException E)
                {
                    tx.Rollback();
                    throw new Exception(E.Message);
                }
            }
        }

        /// <summary>
        /// 执行带一个存储过程参数的的SQL语句。
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <param name="content">参数内容,比如一个字段是格式复杂的文章，有特殊符号，可以通过这个方式添加</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString, string content)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(SQLString, connection);
                // The SQL text must refer to the value as @content. Bound as a parameter, quotes
                // and other special characters in the value cannot alter the statement.
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String);
                myParameter.Value = content;
                cmd.Parameters.Add(myParameter);
                try
                {
                    connection.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException E)
                {
                    throw new Exception(E.Message);
                }
                finally
                {
                    // finally runs after the return value is taken, so the command is disposed and
                    // the connection closed whether the statement succeeded or failed.
                    cmd.Dispose();
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// 向数据库里插入图像格式的字段(和上面情况类似的另一种实例)
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <param name="fs">图像字节,数据库的字段类型为image的情况</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlInsertImg(string strSQL, byte[] fs)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSQL, connection);
                // The SQL text must refer to the bytes as @fs; they are bound as a binary value.
                SQLiteParameter myParameter = new SQLiteParameter("@fs", DbType.Binary);
                myParameter.Value = fs;
                cmd.Parameters.Add(myParameter);
                try
                {
                    connection.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException E)
                {
                    throw new Exception(E.Message);
                }
                finally
                {
                    cmd.Dispose();
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public static object GetSingle(string SQLString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();
                        // ExecuteScalar gives the first column of the first row. No rows (null)
                        // and SQL NULL (DBNull) are both reported as null, so callers only need to
                        // check for null.
                        object obj = cmd.ExecuteScalar();
                        if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SQLiteException e)
                    {
                        connection.Close();
                        throw new Exception(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 执行查询语句，返回SQLiteDataReader
        /// </summary>
        /// <param name="strSQL">查询语句</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string strSQL)
        {
            // The connection is not wrapped in using because the returned reader reads through it.
            // It is still open when this method returns, and closing the reader closes it.
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand(strSQL, connection);
            try
            {
                connection.Open();
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the reader to release it.
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return myReader;
            }
            catch (SQLiteException e)
            {
                // On failure there is no reader to own the connection, so it is released here
                // before rethrowing.
                cmd.Dispose();
                connection.Close();
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string SQLString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    connection.Open();
                    SQLiteDataAdapter command = new SQLiteDataAdapter(SQLString, connection);
                    // Rows land in a table named "ds", reachable as ds.Tables["ds"] or
                    // ds.Tables[0]. The connection is opened first, and the using block closes it.
                    command.Fill(ds, "ds");
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                return ds;
            }
        }

        #endregion

        #region 执行带参数的SQL语句

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        // PrepareCommand opens the connection and attaches the parameters; no
                        // transaction is passed.
                        PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                        int rows = cmd.ExecuteNonQuery();
                        // Clearing removes the caller's SQLiteParameter objects from this
                        // command's collection once the statement has run.
                        cmd.Parameters.Clear();
                        return rows;
                    }
                    catch (SQLiteException E)
                    {
                        throw new Exception(E.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 执行多条SQL语句，实现数据库事务。
        /// </summary>
        /// <param name="SQLStringList">SQL语句的哈希表（key为sql语句，value是该语句的SQLiteParameter[]）</param>
        public static void ExecuteSqlTran(Hashtable SQLStringList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                // Every statement runs in one transaction. Any exception, not only
                // SQLiteException, rolls it back and is rethrown unchanged with throw.
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    SQLiteCommand cmd = new SQLiteCommand();
                    try
                    {
                        //循环
                        foreach (DictionaryEntry myDE in SQLStringList)
                        {
                            // Hashtable enumeration does not follow insertion order, so the
                            // statements must not depend on one another's order, and each SQL text
                            // can appear only once as a key. A value that is not a
                            // SQLiteParameter[] fails the cast and rolls back the batch; a null
                            // value means no parameters.
                            string cmdText = myDE.Key.ToString();
                            SQLiteParameter[] cmdParms = (SQLiteParameter[])myDE.Value;
                            PrepareCommand(cmd, conn, trans, cmdText, cmdParms);
                            cmd.ExecuteNonQuery();
                            // The same command is reused for every entry, so its parameters are
                            // cleared before the next statement appends its own.
                            cmd.Parameters.Clear();
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public static object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                        // Null and DBNull are folded into null as in the plain GetSingle;
                        // Exists(string, params) then applies its zero test to the result.
                        object obj = cmd.ExecuteScalar();
                        cmd.Parameters.Clear();
                        if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SQLiteException e)
                    {
                        throw new Exception(e.Message);
                    }
                }
            }
        }


        /// <summary>
        /// 执行查询语句，返回SQLiteDataReader
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // As in the plain overload, the connection stays open after return because the reader
            // depends on it, until the reader is closed.
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                // Here PrepareCommand opens the connection inside the try, so a failed open also
                // reaches the cleanup below.
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // The parameter list is emptied once the reader exists; the reader keeps the
                // connection in use.
                cmd.Parameters.Clear();
                return myReader;
            }
            catch (SQLiteException e)
            {
                cmd.Dispose();
                connection.Close();
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand();
                // PrepareCommand runs outside the try, so an error while opening or binding
                // escapes with its original exception type rather than the wrapped one.
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    try
                    {
                        da.Fill(ds, "ds");
                        cmd.Parameters.Clear();
                    }
                    catch (SQLiteException ex)
                    {
                        throw new Exception(ex.Message);
                    }
                    return ds;
                }
            }
        }


        /// <summary>
        /// Opens the connection only when it is not already open, so it can run repeatedly on one
        /// connection, as the transaction loop does. The transaction is attached only when given,
        /// and a null parameter array adds nothing. Parameters are appended, not replaced, so a
        /// reused command must be cleared between calls.
        /// </summary>
        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            if (cmdParms != null)
            {


                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);

            }
        }

        #endregion

    }
}
