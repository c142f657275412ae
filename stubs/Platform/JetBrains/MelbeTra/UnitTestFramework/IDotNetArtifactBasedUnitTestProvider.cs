// Stand-in for the vendor platform's IDotNetArtifactBasedUnitTestProvider: a test framework whose tests are found in and run from a project's built assembly.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IDotNetArtifactBasedUnitTestProvider : IUnitTestProvider
  {
    /// <summary>Finds the tests of a project's build (building it first).</summary>
    Task<IReadOnlyList<IUnitTestElement>> Explore(IProject project, TargetFrameworkId targetFrameworkId, CancellationToken cancellationToken);

    IUnitTestRunStrategy GetRunStrategy(IProject project, TargetFrameworkId targetFrameworkId);
  }
}
