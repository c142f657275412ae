// Stand-in for the vendor platform's IProjectPropertiesRequest: a shell component that names the
// MSBuild properties that the project model reads for each configuration.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectPropertiesRequest
  {
    IEnumerable<string> RequestedProperties { get; }
  }
}
