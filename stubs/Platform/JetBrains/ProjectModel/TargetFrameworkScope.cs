// Stand-in for the vendor platform's TargetFrameworkScope: one target framework of a project.
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public sealed class TargetFrameworkScope
  {
    public TargetFrameworkScope(TargetFrameworkId frameworkId) { FrameworkId = frameworkId; }

    public TargetFrameworkId FrameworkId { get; }
  }
}
