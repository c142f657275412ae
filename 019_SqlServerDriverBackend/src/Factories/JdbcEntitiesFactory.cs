using JdbcDriver.Backend.Contracts.Interfaces;
using JetBrains.Lifetimes;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Converters.Get.Provider;
using SqlServerDriver.Backend.Factories.Interfaces;
using SqlServerDriver.Backend.Jdbc;

namespace SqlServerDriver.Backend.Factories;

/// <summary>
/// Opens a connection to the server; a server that cannot be reached fails here, with the
/// provider's error. The connection is closed when the lifetime ends.
/// </summary>
internal class JdbcEntitiesFactory(IValueGetterProvider valueGetterProvider) : IJdbcEntitiesFactory
{
    public IJdbcConnection CreateConnection(Lifetime lifetime, string connectionString)
    {
        var sqlConnection = new SqlConnection(connectionString);
        try
        {
            sqlConnection.Open();
        }
        catch
        {
            sqlConnection.Dispose();
            throw;
        }

        var connection = new SqlServerConnection(sqlConnection, connectionString, valueGetterProvider);
        lifetime.OnTermination(sqlConnection.Dispose);
        return connection;
    }
}
