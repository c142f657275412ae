// Stand-in for the vendor platform's IByTargetFrameworkCache: the target frameworks that the solution's tests are built for.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches
{
  public interface IByTargetFrameworkCache
  {
    IReadOnlyCollection<TargetFrameworkId> GetTargetFrameworks();
  }
}
