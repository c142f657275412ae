/*
 * Menu action that adds Docker Compose support to the selected project. Update makes it visible
 * only when a project is present and its DockerComposeGenerationManager says compose support can
 * be enabled; Execute repeats both checks before enabling it.
 */
#nullable disable
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectView
{
  [Action(typeof(Strings), nameof(Strings.EnableDockerComposeSupportActionActionText))]
  public class EnableDockerComposeSupportAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      // The action is hidden rather than disabled when no project is selected or compose support
      // cannot be enabled.
      presentation.Visible = project != null && project.GetComponent<DockerComposeGenerationManager>().CanEnableDockerComposeSupport(project);
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return;
      
      var manager = project.GetComponent<DockerComposeGenerationManager>();
      if (!manager.CanEnableDockerComposeSupport(project))
        return;

      // This action always targets Linux.
      manager.EnableDockerCompose(project, DockerTargetPlatform.Linux, true);
    }
  }
}
