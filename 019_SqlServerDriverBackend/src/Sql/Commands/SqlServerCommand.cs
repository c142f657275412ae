using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// A command of the driver on its connection; disposing it disposes the wrapped SqlCommand.
/// </summary>
internal abstract class SqlServerCommand : IDisposable
{
    protected SqlServerCommand(SqlCommand command)
    {
        Command = command;
    }

    protected SqlCommand Command { get; }

    /// <summary>
    /// Runs the given SQL once, with the values as parameters.
    /// </summary>
    protected void Run(string sql, params (string Name, object Value)[] parameters)
    {
        Command.CommandText = sql;
        Command.Parameters.Clear();
        foreach (var (name, value) in parameters)
        {
            Command.Parameters.AddWithValue(name, value);
        }

        Command.ExecuteNonQuery();
    }

    public void Dispose() => Command.Dispose();
}
