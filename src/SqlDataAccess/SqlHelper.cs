/*
 * Runs SQL text against one shared SqlConnection and returns an affected-row count, a DataTable or
 * a DataSet. Each public Execute overload forwards to its Core method with a null transaction. The
 * Core methods build a fresh SqlCommand from the current CommandTimeout and Connection, attach an
 * optional transaction and parameters, then run it through small static helpers that cast object
 * arguments to ADO.NET types. CanConnect tests the connection string on a separate connection, so
 * the shared one keeps its state. Errors raised while a command runs reach the caller as a plain
 * Exception whose message is the original exception's text.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SqlDataAccess
{
    using System.Runtime.CompilerServices;

    public partial class SqlHelper
    {
        /// <summary>
        /// Every command built below uses this connection, and nothing in this class opens it.
        /// ExecuteNonQuery callers must open it first, while the adapter-based methods also work
        /// with it closed.
        /// </summary>
        public SqlConnection Connection;
        /// <summary>
        /// Value in seconds, copied into each command when it is built, so a change affects only
        /// later calls; 0 makes ADO.NET wait without limit.
        /// </summary>
        public int CommandTimeout;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlHelper()
        {
            Connection = new SqlConnection();
            CommandTimeout = 30;
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanConnect()
        {
            bool canConnect = true;
            // A separate connection lets the test open and close without touching Connection,
            // which may already be open or in use.
            SqlConnection testConnection = new SqlConnection();

            try
            {
                // A malformed connection string here and a failed Open below both land in the
                // catch, so any error reads as false.
                SetConnectionString(testConnection, Connection.ConnectionString);
                OpenConnection(testConnection);
            }
            catch
            {
                canConnect = false;
            }
            finally
            {
                // Close does nothing on a connection that never opened, so it is fine to run after
                // a failed setup.
                testConnection.Close();
            }
            return canConnect;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string commandText)
        {
            // Runs without a transaction; call ExecuteNonQueryCore directly to enlist one.
            return ExecuteNonQueryCore(commandText, null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string commandText, SqlParameter[] parameters)
        {
            return ExecuteNonQueryCore(commandText, parameters, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQueryCore(string commandText, SqlParameter[] parameters, SqlTransaction transaction)
        {
            int affectedRows = 0;
            SqlCommand command = new SqlCommand();
            SetCommandTimeout(command, CommandTimeout);
            SetCommandConnection(command, Connection);
            SetCommandText(command, commandText);

            // When Connection has a pending local transaction, SqlClient requires the command to
            // carry that same transaction, so such callers must pass it here.
            if (transaction != null)
            {
                SetCommandTransaction(command, transaction);
            }

            if (parameters != null)
            {
                SqlParameter[] parameterArray = parameters;
                int index;
                for (index = 0; index < parameterArray.Length; index++)
                {
                    SqlParameter parameter = parameterArray[index];
                    // A SqlParameter can belong to only one collection, and commands are never
                    // cleared. Passing the same instances to a later call throws ArgumentException
                    // here, outside the try, so it reaches the caller unwrapped.
                    AddParameter(GetCommandParameters(command), parameter);
                }
            }

            try
            {
                // Gives rows affected by INSERT, UPDATE or DELETE, for example 3 for an UPDATE
                // touching three rows, and -1 for other statements.
                affectedRows = RunNonQuery(command);
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception and must match on its message text, which includes
                // the inner type and stack trace, instead of catching SqlException.
                throw new Exception(ex.ToString());
            }

            return affectedRows;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable ExecuteDataTable(string commandText)
        {
            return ExecuteDataTableCore(commandText, null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable ExecuteDataTable(string commandText, SqlParameter[] parameters)
        {
            return ExecuteDataTableCore(commandText, parameters, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable ExecuteDataTableCore(string commandText, SqlParameter[] parameters, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = CommandTimeout;
            SetCommandConnection(command, Connection);

            DataTable table = new DataTable();

            SqlDataAdapter adapter = new SqlDataAdapter();
            SetCommandText(command, commandText);

            if (transaction != null)
            {
                SetCommandTransaction(command, transaction);
            }

            if (parameters != null)
            {
                SqlParameter[] parameterArray = parameters;
                int index;
                for (index = 0; index < parameterArray.Length; index++)
                {
                    SqlParameter parameter = parameterArray[index];
                    AddParameter(GetCommandParameters(command), parameter);
                }
            }

            // The adapter runs the command through its SelectCommand, so it must be set before
            // Fill.
            SetSelectCommand(adapter, command);
            try
            {
                // Fill opens Connection if it is closed and closes it again afterwards, leaving an
                // open one open. Only the first result set goes into the table.
                FillTable(adapter, table);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            return table;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet ExecuteDataSet(string commandText)
        {
            return ExecuteDataSetCore(commandText, null, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet ExecuteDataSet(string commandText, SqlParameter[] parameters)
        {
            return ExecuteDataSetCore(commandText, parameters, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet ExecuteDataSetCore(string commandText, SqlParameter[] parameters, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand();
            DataSet dataSet = null;
            command.CommandTimeout = CommandTimeout;
            SetCommandConnection(command, Connection);
            // Created before the try, so a failed fill never returns null; it throws instead.
            dataSet = new DataSet();

            SqlDataAdapter adapter = new SqlDataAdapter();
            SetCommandText(command, commandText);

            if (transaction != null)
            {
                SetCommandTransaction(command, transaction);
            }

            if (parameters != null)
            {
                SqlParameter[] parameterArray = parameters;
                int index;
                for (index = 0; index < parameterArray.Length; index++)
                {
                    SqlParameter parameter = parameterArray[index];
                    // Adds to command.Parameters directly, which is the same collection
                    // GetCommandParameters returns in the other Core methods.
                    AddParameter(command.Parameters, parameter);
                }
            }

            adapter.SelectCommand = command;
            try
            {
                // Each result set becomes its own table, named Table, Table1 and so on. For
                // example, a batch of two SELECTs yields two tables.
                FillDataSet(adapter, dataSet);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            return dataSet;
        }

        /// <summary>
        /// These helpers cast their object arguments to the ADO.NET types they need, so an argument
        /// of any other type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConnectionString(object connection, object connectionString)
        {
            ((System.Data.Common.DbConnection)connection).ConnectionString = (System.String)connectionString;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenConnection(object connection)
        {
            ((System.Data.Common.DbConnection)connection).Open();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCommandTimeout(object command, int timeout)
        {
            ((System.Data.Common.DbCommand)command).CommandTimeout = timeout;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCommandConnection(object command, object connection)
        {
            ((System.Data.SqlClient.SqlCommand)command).Connection = (System.Data.SqlClient.SqlConnection)connection;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCommandText(object command, object commandText)
        {
            ((System.Data.Common.DbCommand)command).CommandText = (System.String)commandText;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCommandTransaction(object command, object transaction)
        {
            ((System.Data.SqlClient.SqlCommand)command).Transaction = (System.Data.SqlClient.SqlTransaction)transaction;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommandParameters(object command)
        {
            return ((System.Data.SqlClient.SqlCommand)command).Parameters;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddParameter(object parameters, object parameter)
        {
            // Returns the parameter just added. Adding one that already sits in another collection
            // throws.
            return ((System.Data.SqlClient.SqlParameterCollection)parameters).Add((System.Data.SqlClient.SqlParameter)parameter);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int RunNonQuery(object command)
        {
            return ((System.Data.Common.DbCommand)command).ExecuteNonQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectCommand(object adapter, object command)
        {
            ((System.Data.SqlClient.SqlDataAdapter)adapter).SelectCommand = (System.Data.SqlClient.SqlCommand)command;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int FillTable(object adapter, object table)
        {
            // Returns the number of rows added, for example 5 for a five-row result.
            return ((System.Data.Common.DbDataAdapter)adapter).Fill((System.Data.DataTable)table);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int FillDataSet(object adapter, object dataSet)
        {
            // Returns rows added across all result sets filled.
            return ((System.Data.Common.DataAdapter)adapter).Fill((System.Data.DataSet)dataSet);
        }

        static void InitializeInstance(object o) { }
    }
}
