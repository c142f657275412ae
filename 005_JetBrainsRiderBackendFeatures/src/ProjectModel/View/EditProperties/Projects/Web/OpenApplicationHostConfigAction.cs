/*
 * Two menu actions that open an IIS applicationhost config file in the editor: one works on the
 * project in the data context, the other on the solution. In Execute each action resolves a config
 * path. If the context has no project or solution, the path is empty, or no file exists there, it
 * returns silently. Otherwise it asks the editor manager to open and activate the file. The
 * project action gets its path from the IisProjectInintializer component's
 * GenerateWebProjectConfig, while the solution action uses a static lookup.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers;
using JetBrains.Rider.Backend.Resources;
using JetBrains.IDE;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View.EditProperties.Projects.Web
{
    [Action(typeof(Strings), "EditApplicationhostConfigActionText")]
    public class OpenApplicationHostConfigAction : IExecutableAction
    {
        /// <summary>
        /// Returns true for every context and never calls nextUpdate, so this code never hides or
        /// disables the action.
        /// </summary>
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            return true;
        }

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            var project = context.GetData(ProjectModelDataConstants.PROJECT);
            if (project == null) return;

            var path = project.GetComponent<IisProjectInintializer>().GenerateWebProjectConfig(project);
            // Both checks are needed: a path that is set but points at no file is dropped here
            // instead of being handed to the editor.
            if (path.IsNullOrEmpty() || !path.ExistsFile) return;

            project.GetComponent<IEditorManager>().OpenFileAsync(path.ToVirtualFileSystemPath(), OpenFileOptions.DefaultActivate);
        }
    }

    [Action(typeof(Strings), "OpenApplicationhostConfigForSolutionActionText")]
    public class OpenSolutionApplicationHostConfigAction : IExecutableAction
    {
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            return true;
        }

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
            if (solution == null) return;

            // No component instance is used here; the path comes from a static method given only
            // the solution, not from GenerateWebProjectConfig.
            var path = IisProjectInintializer.GetApplicationHostConfigPath(solution);
            if (path.IsNullOrEmpty() || !path.ExistsFile) return;

            solution.GetComponent<IEditorManager>().OpenFileAsync(path.ToVirtualFileSystemPath(), OpenFileOptions.DefaultActivate);
        }
    }
}
