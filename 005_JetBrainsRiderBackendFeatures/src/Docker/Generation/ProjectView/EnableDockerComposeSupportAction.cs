/*
 * Project view action that shows itself only for a project where DockerComposeGenerationManager
 * allows compose support. When run, it enables compose support for Linux with the last argument
 * set to true.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectView
{
  [Action(typeof(Strings), "EnableDockerComposeSupportActionActionText")]
  public class EnableDockerComposeSupportAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      // Visibility is recomputed on each update, so the entry stays hidden for any project the
      // manager rejects.
      presentation.Visible = project != null && project.GetComponent<DockerComposeGenerationManager>().CanEnableDockerComposeSupport(project);
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return;

      var dockerComposeGenerationManager = project.GetComponent<DockerComposeGenerationManager>();
      // Checked again because the project may have changed since the last Update.
      if (!dockerComposeGenerationManager.CanEnableDockerComposeSupport(project))
        return;

      dockerComposeGenerationManager.EnableDockerCompose(project, DockerTargetPlatform.Linux, true);
    }
  }
}
