// Stand-in for the vendor platform's IMsBuildPreserver: writes the properties that the user changes
// in the IDE's editor of a project's properties into the project file.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public interface IMsBuildPreserver
  {
    void SaveProperties(IEnumerable<RdSaveProperty> properties);
  }
}
