/*
 * Adds the project's UserSecretsId property as a name and value pair to the project-model view
 * data. When the project is null or the property is empty, the decision is left to the base
 * implementation.
 */
#nullable disable
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.UserSecrets;

[ShellComponent]
public class UserSecretsExtension : ProjectModelViewPresenterExtension
{
  public override bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
  {
    // The null-conditional access makes userSecretsId null for a null project, so that case also
    // goes to the base method.
    var userSecretsId = project?.GetUniqueRequestedProjectProperty(UserSecretsProjectPropertyRequest.UserSecretsId);
    if (userSecretsId.IsNullOrEmpty())
      return base.TryAddUserData(projectMark, project, out name, out value);
    
    name = UserSecretsProjectPropertyRequest.UserSecretsId;
    value = userSecretsId;
    return true;
  }
}
