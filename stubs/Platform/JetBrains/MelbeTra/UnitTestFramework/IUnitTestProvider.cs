// Stand-in for the vendor platform's IUnitTestProvider: a test framework that the unit-test runner
// knows, which says whether it can find and run the tests of a project.
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IUnitTestProvider
  {
    string ID { get; }
    string Name { get; }
    bool IsSupported(IProject project, TargetFrameworkId targetFrameworkId);
  }
}
