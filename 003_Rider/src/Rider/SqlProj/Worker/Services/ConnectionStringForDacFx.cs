/*
 * Wraps a connection string for DacFx by putting Encrypt=false in front of the given keys and
 * turning on Persist Security Info unless integrated security is used. ErasePassword drops the
 * password from this builder and returns a new wrapper built from the result.
 */
using Microsoft.Data.SqlClient;

namespace Rider.Sqlproj.Worker.Services;

public class ConnectionStringForDacFx
{
  private readonly SqlConnectionStringBuilder _builder;

  public ConnectionStringForDacFx(string connectionString)
  {
    _builder = new SqlConnectionStringBuilder(GetUrlWithDisabledEncryption(connectionString));
    PersistSecurityInfo();
  }

  public string AsString() => _builder.ConnectionString;

  public ConnectionStringForDacFx ErasePassword()
  {
    _builder.Remove("Password");
    return new ConnectionStringForDacFx(_builder.ConnectionString);
  }

  private void PersistSecurityInfo()
  {
    if (_builder.IntegratedSecurity) return;
    _builder.PersistSecurityInfo = true;
  }

  private static string GetUrlWithDisabledEncryption(string url) => "Encrypt=false;" + url;
}
