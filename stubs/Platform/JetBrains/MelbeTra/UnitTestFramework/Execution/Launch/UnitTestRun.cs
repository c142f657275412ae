// Stand-in for the vendor platform's UnitTestRun: the tests of one project of a launch, run in one test process.
using System.Collections.Generic;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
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
      RuntimeEnvironment = new ModuleRuntimeEnvironment(project, targetFrameworkId);
    }

    public string Id { get; }
    public Lifetime Lifetime => Launch.Lifetime;
    public IUnitTestLaunch Launch { get; }
    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public IReadOnlyCollection<IUnitTestElement> Elements { get; }
    public IRuntimeDescriptor RuntimeDescriptor { get; }
    public IRuntimeEnvironment RuntimeEnvironment { get; }

    /// <summary>The project's build for the framework, with its platform target.</summary>
    private sealed class ModuleRuntimeEnvironment : IModuleRuntimeEnvironment
    {
      public ModuleRuntimeEnvironment(IProject project, TargetFrameworkId targetFrameworkId)
      {
        Project = project;
        TargetFrameworkId = targetFrameworkId;
      }

      public IProject Project { get; }
      public TargetFrameworkId TargetFrameworkId { get; }

      public TargetPlatform TargetPlatform
      {
        get
        {
          using (ReadLockCookie.Create())
          {
            var platform = Project.GetRequestedProjectProperty(TargetFrameworkId, "PlatformTarget")?.ToLowerInvariant();
            return platform switch
            {
              null or "anycpu" => TargetPlatform.Managed_AnyCpu_PrefAnyCpu,
              "x86" => TargetPlatform.Managed_X86_PrefX86,
              _ => TargetPlatform.Other
            };
          }
        }
      }
    }
  }
}
