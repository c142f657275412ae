// Stand-in for the vendor platform's request of the project-type GUIDs that the project model reads
// from each project file.
using System.Collections.Generic;
using JetBrains.Application;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  [ShellComponent]
  public class ProjectTypeGuidsRequest : IProjectPropertiesRequest
  {
    public const string Property = "ProjectTypeGuids";
    public IEnumerable<string> RequestedProperties => new[] { Property };
  }
}
