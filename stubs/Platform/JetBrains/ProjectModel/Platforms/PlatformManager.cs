// Stand-in for the vendor platform's platform manager: asks every platforms provider of the
// application, in the order of their priorities, for the compile platforms it finds.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Platforms
{
  [ShellComponent]
  public class PlatformManager : IPlatformManager
  {
    private readonly IReadOnlyList<IPlatformsProvider> myProviders;
    private List<CompilePlatform> myPlatforms;

    public PlatformManager(IEnumerable<IPlatformsProvider> providers) { myProviders = providers.OrderBy(p => p.Priority).ToList(); }

    public IReadOnlyList<CompilePlatform> AllPlatforms => myPlatforms ??= myProviders.SelectMany(p => p.GetPlatforms()).ToList();
    public IReadOnlyList<CompilePlatform> GetAllCompilePlatforms() => AllPlatforms;
    public ISimpleSignal Changed { get; } = new SimpleSignal("PlatformManager.Changed");

    public void Invalidate()
    {
      myPlatforms = null;
      Changed.Fire();
    }
  }
}
