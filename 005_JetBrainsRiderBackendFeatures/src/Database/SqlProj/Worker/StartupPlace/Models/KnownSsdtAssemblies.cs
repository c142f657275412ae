/*
 * Assembly file names kept as compile-time constants, so startup place code can refer to them by
 * name.
 */
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;

internal static class KnownSsdtAssemblies
{
  public const string SchemaDll = "Microsoft.Data.Tools.Schema.Sql.dll";
  public const string UtilitiesDll = "Microsoft.Data.Tools.Utilities.dll";
  public const string BuildFrameworkDll = "Microsoft.Build.Framework.dll";
}
