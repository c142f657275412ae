// Stand-in for the vendor platform's IUnitTestArtifactExplorationProcess: finds the tests of the solution's test projects.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts
{
  public interface IUnitTestArtifactExplorationProcess
  {
    /// <summary>Completes when the exploration that runs now (if any) has finished.</summary>
    Task WaitForExplorationToFinish(Lifetime lifetime);
  }
}
