// Stand-in for the vendor platform's IUnitTestExplorationFacade: the exploration of the solution's tests.

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  public interface IUnitTestExplorationFacade
  {
    Artifacts.IUnitTestArtifactExplorationProcess ArtifactExploration { get; }
  }
}
