// Stand-in for the vendor platform's PlatformsContext: what a platform service is asked for (the
// solution's toolset, or none for the application).
namespace JetBrains.ProjectModel.Platforms
{
  public sealed class PlatformsContext
  {
    public PlatformsContext(ISolutionToolset solutionToolset) { SolutionToolset = solutionToolset; }

    public ISolutionToolset SolutionToolset { get; }
  }
}
