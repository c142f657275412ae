/*
 * Splits a connection string into the server, the initial catalog, an authentication description
 * and the remaining keys. The authentication is worked out first, in this order: Integrated
 * Security, then the Authentication keyword, then a guess from the user and password. Only after
 * that are the credentials and the catalog stripped, so the leftover string carries neither.
 */
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;

namespace Rider.Sqlproj.Worker.Services;

internal static class ConnectionStringParser
{
  public static RdParsedConnectionString Parse(string connectionString)
  {
    var connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
    return DoParse(connectionStringBuilder);
  }

  private static RdParsedConnectionString DoParse(SqlConnectionStringBuilder connectionStringBuilder)
  {
    var authentication = GetAuthentication(connectionStringBuilder);

    var server = connectionStringBuilder.DataSource;
    var initialCatalog = connectionStringBuilder.InitialCatalog;

    // This must come after GetAuthentication and the reads above, because removing the keys clears
    // the values they depend on.
    RemoveAuthenticationInfo(connectionStringBuilder);
    connectionStringBuilder.Remove("Initial Catalog");

    // The third value still holds the server and the other options, but not the password, the
    // integrated security setting or the catalog.
    return new RdParsedConnectionString(server, initialCatalog, connectionStringBuilder.ToString(), authentication);
  }

  private static RdAuthentication GetAuthentication(SqlConnectionStringBuilder connectionStringBuilder)
  {
    // Integrated Security takes priority over any value of the Authentication keyword.
    if (connectionStringBuilder.IntegratedSecurity)
      return new RdIntegratedSecurityAuthentication();
    switch (connectionStringBuilder.Authentication)
    {
      case SqlAuthenticationMethod.SqlPassword:
      {
        return new RdSqlPasswordAuthentication(connectionStringBuilder.UserID, connectionStringBuilder.Password);
      }

      case SqlAuthenticationMethod.ActiveDirectoryPassword:
      {
        return new RdActiveDirectoryPasswordAuthentication(connectionStringBuilder.UserID, connectionStringBuilder.Password);
      }

      case SqlAuthenticationMethod.ActiveDirectoryIntegrated:
      {
        return new RdActiveDirectoryIntegratedAuthentication();
      }

      case SqlAuthenticationMethod.ActiveDirectoryInteractive:
      {
        return new RdActiveDirectoryInteractiveAuthentication(connectionStringBuilder.UserID);
      }

      // These methods carry no credentials here, so each of them maps to RdNoAuthentication.
      case SqlAuthenticationMethod.ActiveDirectoryServicePrincipal:
      case SqlAuthenticationMethod.ActiveDirectoryDeviceCodeFlow:
      case SqlAuthenticationMethod.ActiveDirectoryManagedIdentity:
      case SqlAuthenticationMethod.ActiveDirectoryMSI:
      case SqlAuthenticationMethod.ActiveDirectoryDefault:
      {
        return new RdNoAuthentication();
      }

      default:
      {
        // This branch is reached for NotSpecified and for any method not listed above. For
        // example, "Server=db;User ID=sa;Password=x" with no Authentication key gives
        // SqlPassword(sa, x).
        return GuessAuthentication(connectionStringBuilder);
      }
    }
  }

  private static RdAuthentication GuessAuthentication(SqlConnectionStringBuilder connectionStringBuilder)
  {
    // Both the user and the password must be non-empty; a user on its own gives no authentication.
    if (!string.IsNullOrEmpty(connectionStringBuilder.UserID) && !string.IsNullOrEmpty(connectionStringBuilder.Password))
      return new RdSqlPasswordAuthentication(connectionStringBuilder.UserID, connectionStringBuilder.Password);
    return new RdNoAuthentication();
  }

  private static void RemoveAuthenticationInfo(SqlConnectionStringBuilder connectionStringBuilder)
  {
    connectionStringBuilder.Remove("Password");
    connectionStringBuilder.Remove("User");
    connectionStringBuilder.Remove("Integrated Security");
  }

  private static string GetUrlWithDisabledEncryption(string url) => "Encrypt=false;" + url;
}
