// Stand-in for the coverage core's configurator of a solution-shaped coverage tree: off until the
// IDE turns it on (the stand-in engine's tree keeps its shape either way).
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Workspace.Contract.SolutionBasedCoverageTree
{
  public sealed class SolutionBasedCoverageTreeConfigurator : ISolutionBasedCoverageTreeConfigurator
  {
    public IProperty<bool> SolutionStructureMatchingEnabled { get; } = new Property<bool>("SolutionBasedCoverageTreeConfigurator.SolutionStructureMatchingEnabled");
  }
}
