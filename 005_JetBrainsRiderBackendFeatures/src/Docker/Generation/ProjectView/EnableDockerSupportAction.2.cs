/*
 * Menu action that adds a Dockerfile to the selected project. Update shows it only when a project
 * is present and DockerfileGenerationManager allows enabling Docker support; Execute repeats both
 * checks before generating.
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
  [Action(typeof(Strings), nameof(Strings.EnableDockerSupportActionActionText))]
  public class EnableDockerSupportAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      // The action is hidden when no project is selected or the project already has a Dockerfile
      // or is not .NET Core.
      presentation.Visible = project != null && project.GetComponent<DockerfileGenerationManager>().CanEnableDockerSupport(project);
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return;
      
      var manager = project.GetComponent<DockerfileGenerationManager>();
      if (!manager.CanEnableDockerSupport(project))
        return;

      // This action always targets Linux and passes openFile as true, which is forwarded in the
      // DockerfileCreated event.
      manager.EnableDocker(project, DockerTargetPlatform.Linux, true);
    }
  }
}
