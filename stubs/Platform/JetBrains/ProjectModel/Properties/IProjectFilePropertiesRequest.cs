// Stand-in for the vendor platform's IProjectFilePropertiesRequest: metadata of project files that
// the project model should read.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectFilePropertiesRequest
  {
    IEnumerable<string> RequestedProperties { get; }
  }
}
