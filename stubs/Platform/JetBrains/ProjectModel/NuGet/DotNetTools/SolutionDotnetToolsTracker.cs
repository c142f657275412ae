// Stand-in for the vendor platform's SolutionDotnetToolsTracker: the .NET tools the solution can
// use (the user's global tools and the solution's tool manifest), read again when asked.
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Configs;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  [SolutionComponent]
  public class SolutionDotnetToolsTracker
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly NuGetConfigManager myConfigManager;

    public SolutionDotnetToolsTracker(Lifetime lifetime, ISolution solution, NuGetConfigManager configManager)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myConfigManager = configManager;
      DotNetToolCache = new Property<DotNetToolCache>(lifetime, "SolutionDotnetToolsTracker.DotNetToolCache");
      QueueManifestUpdate();
    }

    public IProperty<DotNetToolCache> DotNetToolCache { get; }

    /// <summary>Reads the tools again in the background and sets the cache when done.</summary>
    public void QueueManifestUpdate() => Task.Run(() =>
    {
      var cache = new DotNetToolCache(
        new ToolGlobalCache(CliFolderPathCalculator.ToolsShimPath.Combine(".store").FullPath),
        new ToolLocalCache(mySolution.SolutionDirectory.Combine(".config").Combine("dotnet-tools.json").FullPath,
          myConfigManager.EffectiveConfig.Value.Valid.GetPathContextSafe().UserPackageFolder));
      if (myLifetime.IsAlive) DotNetToolCache.Value = cache;
    });
  }
}
