/*
 * Runs SQL text against one shared SqlConnection and returns either a row count, a DataTable or a
 * DataSet. Each query method has three overloads; the shorter ones pass null for the parameters
 * and the transaction to the full one. The full overload builds a new SqlCommand from Connection
 * and CommandTimeout, attaches the optional transaction and parameters, and then executes it.
 * Opening and closing Connection is left to the caller or, for reads, to SqlDataAdapter.
 */
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using System;
using System.Data;
namespace DataAccess
{
    public class SqlDataAccess
    {
        /// <summary>
        /// Every command built by this class uses this connection. Callers set its
        /// ConnectionString. ExecuteNonQuery needs it already open, because SqlCommand refuses to
        /// run on a closed connection.
        /// </summary>
        public SqlConnection Connection = new SqlConnection();
        /// <summary>
        /// This value is in seconds and is copied into each command when the command is built, so a
        /// change affects only later calls. In SqlCommand, 0 means wait indefinitely.
        /// </summary>
        public int CommandTimeout = 30;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlDataAccess()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TestConnection()
        {
            bool result = true;
            // A separate connection lets the test run without touching the state of the shared
            // Connection.
            SqlConnection testConnection = new SqlConnection();
            try
            {
                testConnection.ConnectionString = Connection.ConnectionString;
                testConnection.Open();
            }
            catch
            {
                // Any failure, including a malformed connection string, yields false instead of an
                // exception.
                result = false;
            }
            finally
            {
                // This runs even when Open failed. Closing a SqlConnection that never opened does
                // nothing.
                testConnection.Close();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string sql, SqlParameter[] parameters)
        {
            return ExecuteNonQuery(sql, parameters, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string sql, SqlParameter[] parameters, SqlTransaction transaction)
        {
            int result = 0;
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = CommandTimeout;
            command.Connection = Connection;
            command.CommandText = sql;
            // A transaction passed here must belong to Connection, or SqlCommand rejects it when
            // it executes.
            if (transaction != null)
            {
                command.Transaction = transaction;
            }

            if (parameters != null)
            {
                // Parameters are added as given. A SqlParameter cannot be added while another
                // command's collection still holds it, so each call needs fresh parameter objects.
                for (int index = 0; index < parameters.Length; index++)
                {
                    command.Parameters.Add(parameters[index]);
                }
            }

            try
            {
                // The result is the number of rows affected. It is -1 for statements that report
                // no count, such as a SELECT or any batch run under SET NOCOUNT ON.
                result = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception whose message is the original's full text,
                // including its stack trace. Because of this, a SqlException cannot be caught by
                // its type.
                throw new Exception(ex.ToString());
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetDataTable(string sql)
        {
            return GetDataTable(sql, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetDataTable(string sql, SqlParameter[] parameters)
        {
            return GetDataTable(sql, parameters, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetDataTable(string sql, SqlParameter[] parameters, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = CommandTimeout;
            command.Connection = Connection;
            DataTable table = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter();
            command.CommandText = sql;
            if (transaction != null)
            {
                command.Transaction = transaction;
            }

            if (parameters != null)
            {
                for (int index = 0; index < parameters.Length; index++)
                {
                    command.Parameters.Add(parameters[index]);
                }
            }

            adapter.SelectCommand = command;
            try
            {
                // Fill opens Connection if it is closed and closes it again afterwards. A
                // connection that was already open is left open.
                adapter.Fill(table);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            // A query that returns no rows still gives a table with its columns.
            return table;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetDataSet(string sql)
        {
            return GetDataSet(sql, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetDataSet(string sql, SqlParameter[] parameters)
        {
            return GetDataSet(sql, parameters, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetDataSet(string sql, SqlParameter[] parameters, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = CommandTimeout;
            command.Connection = Connection;
            DataSet dataSet = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter();
            command.CommandText = sql;
            if (transaction != null)
            {
                command.Transaction = transaction;
            }

            if (parameters != null)
            {
                for (int index = 0; index < parameters.Length; index++)
                {
                    command.Parameters.Add(parameters[index]);
                }
            }

            adapter.SelectCommand = command;
            try
            {
                // Each result set becomes its own table, named Table, Table1 and so on. For
                // example, a batch with two SELECTs produces two tables.
                adapter.Fill(dataSet);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            return dataSet;
        }
    }
}
