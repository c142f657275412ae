// Stand-in for the vendor platform's request of the project properties that the NuGet support reads
// (whether the project's package versions are managed centrally).
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class NuGetPackagePropertiesRequest : IProjectPropertiesRequest
  {
    public IEnumerable<string> RequestedProperties { get { yield return "ManagePackageVersionsCentrally"; } }
  }
}
