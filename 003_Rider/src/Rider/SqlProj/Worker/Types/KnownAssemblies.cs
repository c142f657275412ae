/*
 * Gathers assembly file names into one place so callers share a single spelling of each.
 */
namespace Rider.SqlProj.Worker.Types;

public static class KnownAssemblies
{
  /// <summary>
  /// Each value is a file name with its .dll extension; being const, it is copied into referencing
  /// code at compile time, so changing one requires rebuilding those callers.
  /// </summary>
  public const string SchemaDll = "Microsoft.Data.Tools.Schema.Sql.dll";
  public const string UtilitiesDll = "Microsoft.Data.Tools.Utilities.dll";
  public const string DacDll = "Microsoft.SqlServer.Dac.dll";
  public const string DacExtensionsDll = "Microsoft.SqlServer.Dac.Extensions.dll";
  public const string ScriptDomDll = "Microsoft.SqlServer.TransactSql.ScriptDom.dll";
  public const string ContractsDll = "Microsoft.Data.Tools.Contracts.dll";
  public const string TaskSqlDll = "Microsoft.Data.Tools.Schema.Tasks.Sql.dll";
  public const string UtilitiesSqlDll = "Microsoft.Data.Tools.Schema.Utilities.Sql.dll";
  public const string BuildFrameworkDll = "Microsoft.Build.Framework.dll";
  public const string MicrosoftDataSqlClientDll = "Microsoft.Data.SqlClient.dll";
}
