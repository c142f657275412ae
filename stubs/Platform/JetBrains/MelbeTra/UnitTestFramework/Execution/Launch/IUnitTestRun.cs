// Stand-in for the vendor platform's IUnitTestRun: one run of tests in one test process (the tests of one project and target framework of a launch).
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IUnitTestRun
  {
    string Id { get; }
    Lifetime Lifetime { get; }
    IUnitTestLaunch Launch { get; }
    IProject Project { get; }
    TargetFrameworkId TargetFrameworkId { get; }
    IReadOnlyCollection<IUnitTestElement> Elements { get; }
    IRuntimeDescriptor RuntimeDescriptor { get; }
    IRuntimeEnvironment RuntimeEnvironment { get; }
  }
}
