/*
 * Adds the user data DockerIntegrationAvailable=True to a project's node in the project view when
 * the injected generation manager's CanEnableDockerSupport accepts the project with false as its
 * second argument.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectView
{
  [ShellComponent]
  public class DockerProjectViewIntegration : ProjectModelViewPresenterExtension
  {
    private readonly DockerfileGenerationManager myGenerationManager;

    public DockerProjectViewIntegration(DockerfileGenerationManager generationManager)
    {
      myGenerationManager = generationManager;
    }

    public override bool TryAddUserData(IProjectMark projectMark, [CanBeNull] IProject project, out string name, out string value)
    {
      // A null project skips the check.
      if (project != null && myGenerationManager.CanEnableDockerSupport(project, false))
      {
        name = "DockerIntegrationAvailable";
        value = "True";
        return true;
      }

      // Otherwise the base extension decides whether any data is added.
      return base.TryAddUserData(projectMark, project, out name, out value);
    }
  }
}
