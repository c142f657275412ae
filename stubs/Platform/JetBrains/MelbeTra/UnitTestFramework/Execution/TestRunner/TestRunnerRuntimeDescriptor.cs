// Stand-in for the vendor platform's TestRunnerRuntimeDescriptor: the runtime of the test runner's process, .NET (Core) or .NET Framework, for a project's target framework.
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner
{
  public abstract class TestRunnerRuntimeDescriptor : IRuntimeDescriptorWithTargetFramework, IRuntimeDescriptorWithProject
  {
    protected TestRunnerRuntimeDescriptor(IProject project, TargetFrameworkId targetFrameworkId)
    {
      Project = project;
      TargetFrameworkId = targetFrameworkId;
    }

    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }

    public sealed class NetCore : TestRunnerRuntimeDescriptor
    {
      public NetCore(IProject project, TargetFrameworkId targetFrameworkId) : base(project, targetFrameworkId) { }
    }

    public sealed class NetFramework : TestRunnerRuntimeDescriptor
    {
      public NetFramework(IProject project, TargetFrameworkId targetFrameworkId) : base(project, targetFrameworkId) { }
    }
  }
}
