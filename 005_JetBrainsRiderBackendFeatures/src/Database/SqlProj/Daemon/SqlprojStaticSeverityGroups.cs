using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Daemon
{
  /// <summary>
  /// The highlighting groups of SQL projects: the problems that the worker reports in their files.
  /// </summary>
  public static class SqlprojStaticSeverityGroups
  {
    [RegisterStaticHighlightingsGroup(typeof(Strings), nameof(Strings.SqlProjOptionPageTitle), false)]
    public class SqlProjects
    {
    }
  }
}
