/*
 * Project view action that offers Docker support only where CanEnableDockerSupport passes, so it
 * disappears once a Dockerfile exists in the project. Running it writes a Linux Dockerfile and
 * asks for the file to be opened.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectView
{
  [Action(typeof(Strings), "EnableDockerSupportActionActionText")]
  public class EnableDockerSupportAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      presentation.Visible = project != null && project.GetComponent<DockerfileGenerationManager>().CanEnableDockerSupport(project);
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var project = context.GetData(ProjectModelDataConstants.PROJECT);
      if (project == null)
        return;

      var dockerfileGenerationManager = project.GetComponent<DockerfileGenerationManager>();
      // Checked again on execute, since a Dockerfile may have appeared after the menu was updated;
      // otherwise EnableDocker would log an error and return null.
      if (!dockerfileGenerationManager.CanEnableDockerSupport(project))
        return;

      dockerfileGenerationManager.EnableDocker(project, DockerTargetPlatform.Linux, true);
    }
  }
}
