// Stand-in for the vendor platform's UnitTestExplorationFacade.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  [SolutionComponent]
  public class UnitTestExplorationFacade : IUnitTestExplorationFacade
  {
    public UnitTestExplorationFacade(Artifacts.IUnitTestArtifactExplorationProcess artifactExploration) => ArtifactExploration = artifactExploration;
    public Artifacts.IUnitTestArtifactExplorationProcess ArtifactExploration { get; }
  }
}
