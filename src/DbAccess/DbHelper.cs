/*
 * Runs SQL through whatever database provider the ProviderFactory field supplies, using the
 * ConnectionString and CommandTimeout the caller sets beforehand. Each method builds its own
 * connection and command from the factory, opens the connection, runs the statement and closes the
 * connection in a finally block, so no connection is kept between calls. The one-argument
 * overloads pass null parameters to the two-argument versions. Queries go through a data adapter
 * into a new DataTable or DataSet, and any failure during execution is rethrown as a plain
 * Exception carrying the original's full text.
 */
using System.Data.Common;
using System.Data;
using System;
using System.Runtime.CompilerServices;
namespace DbAccess
{
  public class DbHelper
  {
    /// <summary>
    /// Must be assigned before any method is called, since every connection, command and adapter is
    /// created from it.
    /// </summary>
    public DbProviderFactory ProviderFactory;
    public string ConnectionString;
    /// <summary>
    /// Copied onto every command; left at its default of 0, ADO.NET treats it as no time limit.
    /// </summary>
    public int CommandTimeout;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TestConnection()
    {
      // Stays true unless setting the connection string or opening throws, and any such exception
      // is swallowed into false.
      bool result = true;
      DbConnection connection = ProviderFactory.CreateConnection();
      try
      {
        connection.ConnectionString = ConnectionString;
        connection.Open();
      }
      catch
      {
        result = false;
      }
      finally
      {
        connection.Close();
      }
      return result;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int ExecuteNonQuery(string sql)
    {
      return ExecuteNonQuery(sql, null);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int ExecuteNonQuery(string sql, DbParameter[] parameters)
    {
      int affected = 0;
      DbConnection connection = ProviderFactory.CreateConnection();
      connection.ConnectionString = ConnectionString;
      connection.Open();
      DbCommand command = ProviderFactory.CreateCommand();
      command.CommandTimeout = CommandTimeout;
      command.Connection = connection;
      command.CommandText = sql;
      // A null array means the statement runs without parameters.
      if (parameters != null)
      {
        foreach (DbParameter parameter in parameters)
          command.Parameters.Add(parameter);
      }
      try
      {
        affected = command.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        // The original exception type is not kept; the new message holds its whole ToString text,
        // including type and stack trace.
        throw new Exception(ex.ToString());
      }
      finally
      {
        connection.Close();
      }
      return affected;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable ExecuteDataTable(string sql)
    {
      return ExecuteDataTable(sql, null);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable ExecuteDataTable(string sql, DbParameter[] parameters)
    {
      DbConnection connection = ProviderFactory.CreateConnection();
      connection.ConnectionString = ConnectionString;
      connection.Open();
      DbCommand command = ProviderFactory.CreateCommand();
      command.CommandTimeout = CommandTimeout;
      command.Connection = connection;
      DataTable table = new DataTable();
      DbDataAdapter adapter = ProviderFactory.CreateDataAdapter();
      command.CommandText = sql;
      if (parameters != null)
      {
        foreach (DbParameter parameter in parameters)
          command.Parameters.Add(parameter);
      }
      adapter.SelectCommand = command;
      try
      {
        // Fill finds the connection already open and leaves it open, so the finally block is what
        // closes it.
        adapter.Fill(table);
      }
      catch (Exception ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
        connection.Close();
      }
      return table;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataSet ExecuteDataSet(string sql)
    {
      return ExecuteDataSet(sql, null);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataSet ExecuteDataSet(string sql, DbParameter[] parameters)
    {
      DbConnection connection = ProviderFactory.CreateConnection();
      connection.ConnectionString = ConnectionString;
      connection.Open();
      DbCommand command = ProviderFactory.CreateCommand();
      command.CommandTimeout = CommandTimeout;
      command.Connection = connection;
      DataSet dataSet = new DataSet();
      DbDataAdapter adapter = ProviderFactory.CreateDataAdapter();
      command.CommandText = sql;
      if (parameters != null)
      {
        foreach (DbParameter parameter in parameters)
          command.Parameters.Add(parameter);
      }
      adapter.SelectCommand = command;
      try
      {
        // When the SQL returns several result sets, Fill adds one table per set to the DataSet.
        adapter.Fill(dataSet);
      }
      catch (Exception ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
        connection.Close();
      }
      return dataSet;
    }
  }
}
