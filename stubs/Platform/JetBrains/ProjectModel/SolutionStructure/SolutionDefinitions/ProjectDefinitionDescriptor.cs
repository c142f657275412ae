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

    /// <summary>A project of the solution file's path (a solution folder's path is its name), with the solution configurations it builds in.</summary>
    public ProjectDefinitionDescriptor(string name, string path, Guid projectGuid, Guid typeGuid,
      System.Collections.Generic.IReadOnlyCollection<SolutionConfigurations.ProjectConfigurationAndPlatform> configurations)
      : this(name, VirtualFileSystemPath.TryParse(path, InteractionContext.Local), projectGuid, typeGuid) { }

    public string Name { get; }
    public VirtualFileSystemPath Location { get; }
    public Guid ProjectGuid { get; }
    public Guid TypeGuid { get; }
  }
}
