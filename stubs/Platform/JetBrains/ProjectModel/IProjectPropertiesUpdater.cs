// Stand-in for the vendor platform's IProjectPropertiesUpdater: asks for the properties of projects
// to be read anew (after their files changed).
using System.Collections.Generic;

namespace JetBrains.ProjectModel
{
  public interface IProjectPropertiesUpdater
  {
    void RequestProjectPropertiesUpdate(IProject project);
    void RequestProjectPropertiesUpdate(IEnumerable<IProject> projects);
  }
}
