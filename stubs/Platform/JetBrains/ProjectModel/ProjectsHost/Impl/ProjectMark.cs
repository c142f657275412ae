// Stand-in for the vendor platform's ProjectMark: the mark of a project of the solution's structure,
// with its entry in the solution file where it has one.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public sealed class ProjectMark : IProjectMarkWithDefinition
  {
    public ProjectMark(string name, VirtualFileSystemPath location, Guid guid)
    {
      Name = name;
      Location = location;
      Guid = guid;
    }

    public string Name { get; }
    public VirtualFileSystemPath Location { get; }
    public Guid Guid { get; }
    public SolutionStructure.SolutionDefinitions.ProjectDefinition Definition { get; init; }
    /// <summary>The project's type: a solution folder as its entry says, else told by its file's extension as the IDE tells it.</summary>
    public Guid TypeGuid => Definition?.TypeGuid == ProjectTypesGuid.SolutionFolder ? ProjectTypesGuid.SolutionFolder : System.IO.Path.GetExtension(Location.FullPath).ToLowerInvariant() == ".sqlproj" ? ProjectTypesGuid.SqlServerDatabaseProject : ProjectTypesGuid.CSharpProject;
    public override string ToString() => $"{Name} ({Location})";
  }
}
