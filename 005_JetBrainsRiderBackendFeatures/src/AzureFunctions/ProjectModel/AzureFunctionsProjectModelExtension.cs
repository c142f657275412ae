/*
 * Adds an AzureFunctionsVersion name and value pair to a project's view data when the project
 * requests that property with a unique value. Otherwise it defers to the base presenter.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.ProjectModel
{
  [ShellComponent]
  internal class AzureFunctionsProjectModelExtension : ProjectModelViewPresenterExtension
  {
    public override bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
    {
      // The project may be null; the null-conditional then yields null, which takes the same base
      // path as an empty value.
      var azureFunctionVersion = project?.GetUniqueRequestedProjectProperty("AzureFunctionsVersion");
      if (StringUtil.IsNullOrEmpty(azureFunctionVersion))
        return base.TryAddUserData(projectMark, project, out name, out value);

      name = "AzureFunctionsVersion";
      value = azureFunctionVersion;
      return true;
    }
  }
}
