// Stand-in for the vendor platform's ProjectDefinitionDescriptor: a project as a solution file lists
// it: its name, project file, id and project-type GUID.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public sealed class ProjectDefinitionDescriptor
  {
    public ProjectDefinitionDescriptor(string name, VirtualFileSystemPath location, Guid projectGuid, Guid typeGuid)
    {
      Name = name;
      Location = location;
      ProjectGuid = projectGuid;
      TypeGuid = typeGuid;
    }

    public string Name { get; }
    public VirtualFileSystemPath Location { get; }
    public Guid ProjectGuid { get; }
    public Guid TypeGuid { get; }
  }
}
