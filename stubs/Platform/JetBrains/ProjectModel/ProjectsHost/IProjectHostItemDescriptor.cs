// Stand-in for the vendor platform's IProjectHostItemDescriptor: how a project file lists one of its
// items: its build action (the item's element) and its metadata.
using JetBrains.Util.Dotnet.MSBuild;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectHostItemDescriptor
  {
    BuildAction BuildAction { get; }
    MsBuildItemMetadata Metadata { get; }
  }
}
