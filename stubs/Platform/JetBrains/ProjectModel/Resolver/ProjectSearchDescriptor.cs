// Stand-in for the vendor platform's ProjectSearchDescriptor: how a referenced project is found in
// the solution (by its project file).
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Resolver
{
  public sealed class ProjectSearchDescriptor
  {
    public ProjectSearchDescriptor(VirtualFileSystemPath location, Guid projectGuid)
    {
      Location = location;
      ProjectGuid = projectGuid;
    }

    public VirtualFileSystemPath Location { get; }
    public Guid ProjectGuid { get; }
  }
}
