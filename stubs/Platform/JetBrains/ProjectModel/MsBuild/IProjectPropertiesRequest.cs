// Stand-in for the vendor platform's IProjectPropertiesRequest: project properties that the
// project model should read for a kind of project.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.MsBuild
{
  public interface IProjectPropertiesRequest
  {
    IEnumerable<string> RequestedProperties { get; }
  }
}
