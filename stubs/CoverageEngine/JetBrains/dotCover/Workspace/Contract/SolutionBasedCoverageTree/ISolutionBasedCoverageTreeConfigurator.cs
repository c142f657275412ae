// Stand-in for the coverage core's configurator of a coverage tree shaped by the solution's
// structure (its projects and folders) rather than by assemblies and namespaces.
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Workspace.Contract.SolutionBasedCoverageTree
{
  public interface ISolutionBasedCoverageTreeConfigurator
  {
    IProperty<bool> SolutionStructureMatchingEnabled { get; }
  }
}
