/*
 * Strips the Password key from a SQL Server connection string and returns the builder's rebuilt
 * string.
 */
using Microsoft.Data.SqlClient;

namespace Rider.Sqlproj.Worker.Utils;

public static class ConnectionStringUtils
{
    public static string? RemovePassword(string connectionString)
    {
        try
        {
            var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);

            if (!string.IsNullOrEmpty(sqlConnectionStringBuilder.Password))
                sqlConnectionStringBuilder.Remove("Password");

            return sqlConnectionStringBuilder.ConnectionString;
        }
        catch (Exception)
        {
            // When parsing fails the input comes back unchanged, password included.
            return connectionString;
        }
    }
}
