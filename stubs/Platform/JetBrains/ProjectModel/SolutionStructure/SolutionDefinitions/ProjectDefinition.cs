// Stand-in for the vendor platform's ProjectDefinition: a Project entry of a solution file: its
// type, name, path (relative to the solution, as written) and id, with its project sections.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public sealed class ProjectDefinition
  {
    public ProjectDefinition(Guid typeGuid, string name, string path, Guid guid)
    {
      TypeGuid = typeGuid;
      Name = name;
      Path = path;
      Guid = guid;
    }

    public Guid TypeGuid { get; }
    public string Name { get; }
    public string Path { get; }
    public Guid Guid { get; }
    public List<SectionDefinition> ProjectSections { get; } = new List<SectionDefinition>();

    public IEnumerable<SectionDefinition> GetProjectSections(string name) => ProjectSections.Where(s => s.Name == name).ToList();
  }
}
