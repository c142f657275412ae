/*
 * Turns connection strings, or a connection string plus separate name/value properties, into
 * either a parsed record or a rebuilt string. Both paths load the text into a builder and then
 * write the extra properties over it by name. Parse reads the server, catalog and an
 * authentication object, then strips credentials and the catalog so the remaining string holds
 * only the other options. ParsePreserveAuthInfo keeps the credentials and returns the whole
 * string.
 */
using JetBrains.Rider.Model;
using Rider.SqlProj.Worker.Unsafe;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  internal static class ConnectionStringParser
  {
    public static RdParsedConnectionString Parse(string connectionString)
    {
      return DoParse(UnsafeSqlConnectionStringBuilder.Create(connectionString));
    }

    /// <summary>
    /// The separate properties are written through the builder's indexer after the base string is
    /// parsed, so they are applied last.
    /// </summary>
    public static RdParsedConnectionString Parse(RdConnectionString rdConnectionString)
    {
      var connectionStringBuilder = UnsafeSqlConnectionStringBuilder.Create(rdConnectionString.ConnectionString);
      foreach (var property in rdConnectionString.ConnectionProperties)
      {
        connectionStringBuilder[property.Name] = property.Value;
      }

      return DoParse(connectionStringBuilder);
    }

    public static string ParsePreserveAuthInfo(RdConnectionString rdConnectionString)
    {
      var connectionStringBuilder =
        UnsafeSqlConnectionStringBuilder.Create(rdConnectionString.ConnectionString);
      foreach (var property in rdConnectionString.ConnectionProperties)
      {
        connectionStringBuilder[property.Name] = property.Value;
      }

      // When integrated security is off, this turns on Persist Security Info so the credentials
      // stay part of the connection settings.
      if (!connectionStringBuilder.IntegratedSecurity)
      {
        connectionStringBuilder.PersistSecurityInfo = true;
      }

      return connectionStringBuilder.ToString();
    }

    /// <summary>
    /// Authentication, data source and catalog must be read before the removals below, because the
    /// removals delete the keys they come from.
    /// </summary>
    private static RdParsedConnectionString DoParse(UnsafeSqlConnectionStringBuilder connectionStringBuilder)
    {
      var authentication = GetAuthentication(connectionStringBuilder);
      var dataSource = connectionStringBuilder.DataSource;
      var initialCatalog = connectionStringBuilder.InitialCatalog;
      RemoveAuthenticationInfo(connectionStringBuilder);
      connectionStringBuilder.Remove("Initial Catalog");

      return new RdParsedConnectionString(dataSource, initialCatalog, connectionStringBuilder.ToString(), authentication);
    }

    /// <summary>
    /// Integrated security is checked first and wins over any Authentication mode. Modes not
    /// listed, including an unset one, fall back to a guess from the user and password.
    /// </summary>
    private static RdAuthentication GetAuthentication(UnsafeSqlConnectionStringBuilder connectionStringBuilder)
    {
      if (connectionStringBuilder.IntegratedSecurity)
      {
        return new RdIntegratedSecurityAuthentication();
      }

      switch (connectionStringBuilder.Authentication)
      {
        case "SqlPassword":
          return new RdSqlPasswordAuthentication(connectionStringBuilder.UserID, connectionStringBuilder.Password);
        case "ActiveDirectoryPassword":
        case "ActiveDirectoryServicePrincipal":
          // These modes can carry a user and password, so the guess returns SQL-password
          // credentials only when both are present.
          return GuessAuthentication(connectionStringBuilder);
        case "ActiveDirectoryIntegrated":
        case "ActiveDirectoryInteractive":
        case "ActiveDirectoryDeviceCodeFlow":
        case "ActiveDirectoryManagedIdentity":
        case "ActiveDirectoryMSI":
        case "ActiveDirectoryDefault":
          // These modes carry no password to pass on.
          return new RdNoAuthentication();
        default:
          return GuessAuthentication(connectionStringBuilder);
      }
    }

    /// <summary>
    /// Both values must be non-empty: "User ID=a;Password=b" gives SQL-password credentials, while
    /// a user with no password gives no authentication.
    /// </summary>
    private static RdAuthentication GuessAuthentication(UnsafeSqlConnectionStringBuilder connectionStringBuilder)
    {
      if (!string.IsNullOrEmpty(connectionStringBuilder.UserID) &&
          !string.IsNullOrEmpty(connectionStringBuilder.Password))
        return new RdSqlPasswordAuthentication(connectionStringBuilder.UserID, connectionStringBuilder.Password);
      return new RdNoAuthentication();
    }

    private static void RemoveAuthenticationInfo(UnsafeSqlConnectionStringBuilder connectionStringBuilder)
    {
      connectionStringBuilder.Remove("Password");
      connectionStringBuilder.Remove("User");
      connectionStringBuilder.Remove("Integrated Security");
    }
  }
}
