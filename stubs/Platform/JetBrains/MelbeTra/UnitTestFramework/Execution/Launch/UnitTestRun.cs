// Stand-in for the vendor platform's UnitTestRun: the tests of one project of a launch, run in one test process.
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public sealed class UnitTestRun : IUnitTestRun
  {
    public UnitTestRun(IUnitTestLaunch launch, IProject project, TargetFrameworkId targetFrameworkId, IReadOnlyCollection<IUnitTestElement> elements)
    {
      Launch = launch;
      Project = project;
      TargetFrameworkId = targetFrameworkId;
      Elements = elements;
      Id = $"{project.Name} ({targetFrameworkId})";
      RuntimeDescriptor = targetFrameworkId != null && targetFrameworkId.IsNetFramework
        ? new TestRunner.TestRunnerRuntimeDescriptor.NetFramework(project, targetFrameworkId)
        : new TestRunner.TestRunnerRuntimeDescriptor.NetCore(project, targetFrameworkId);
    }

    public string Id { get; }
    public Lifetime Lifetime => Launch.Lifetime;
    public IUnitTestLaunch Launch { get; }
    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public IReadOnlyCollection<IUnitTestElement> Elements { get; }
    public IRuntimeDescriptor RuntimeDescriptor { get; }
  }
}
