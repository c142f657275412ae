// Stand-in for the vendor platform's CompilePlatform: a folder of reference assemblies for one
// target framework.
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Platforms
{
  public sealed class CompilePlatform
  {
    public CompilePlatform(TargetFrameworkId targetFrameworkId, VirtualFileSystemPath directory)
    {
      TargetFrameworkId = targetFrameworkId;
      Directory = directory;
    }

    public TargetFrameworkId TargetFrameworkId { get; }
    public VirtualFileSystemPath Directory { get; }

    /// <summary>The folders of the platform's reference assemblies.</summary>
    public System.Collections.Generic.IReadOnlyList<VirtualFileSystemPath> ReferenceAssembliesFolders => new[] { Directory };
    public override string ToString() => TargetFrameworkId + " at " + Directory;
  }
}
