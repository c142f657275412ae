/*
 * Adapts project safe-delete to the solution host and the frontend protocol. RiderProjectToDelete
 * wraps a project mark: it resolves the loaded project, exposes child marks as new wrappers and
 * removes itself through the solution host. It also lists directories to delete, renders a list
 * line and navigates the solution view. The helper builds the wrappers from the project marks in
 * the data context. It deletes paths through the protocol file system model and removes project
 * references inside a committing transaction. It also suspends asynchronous project reloading for
 * a given lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Resources;
using JetBrains.RdBackend.Common.Features.DataContext;
using JetBrains.RdBackend.Common.Features.ProjectModel.Actions;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Refactorings.SafeDeleteProjects;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Refactorings.SafeDeleteProjects
{
    public class RiderProjectToDelete : IProjectToDelete
    {
        /// <summary>
        /// Used to resolve the project and components; RemoveProject uses the solution passed to it
        /// instead.
        /// </summary>
        private readonly ISolution mySolution;

        public RiderProjectToDelete([NotNull] ISolution solution, [NotNull] IProjectMark projectMark)
        {
            mySolution = solution;
            ProjectMark = projectMark;
        }

        public IProjectMark ProjectMark { get; }

        /// <summary>
        /// Each read creates fresh wrappers for the direct child marks, so the tree is walked
        /// lazily level by level.
        /// </summary>
        public List<IProjectToDelete> Children => ProjectMark.Children.Select(x =>
            (IProjectToDelete)new RiderProjectToDelete(mySolution, x)).ToList();

        /// <summary>
        /// A mark with no loaded project yields null, which GetLinePresentation shows as unloaded.
        /// </summary>
        public IProject Project => mySolution.GetProjectByMark(ProjectMark);

        public void RemoveProject(ISolution solution)
        {
            var solutionHost = solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
            solutionHost.RemoveProject(ProjectMark);
        }

        public IEnumerable<VirtualFileSystemPath> GetLocationsToDelete()
        {
            // Covers this mark and all its descendants but skips solution folders. Each remaining
            // mark gives the parent directory of its Location, so a mark located at
            // /src/App/App.csproj yields /src/App.
            return ProjectMark.GetAllChildrenAndThis().ToEnumerable()
                .Where(x => !x.IsSolutionFolder)
                .Select(x => x.Location.Directory);
        }

        /// <summary>
        /// <see cref="BeControl"/> to display in UI controls i.e. listbox
        /// </summary>
        public BeControl GetLinePresentation()
        {
            var presentationService = Shell.Instance.GetComponent<ProjectModelElementPresentationService>();
            var iconHost = Shell.Instance.GetComponent<IconHostBase>();

            var project = mySolution.GetProjectByMark(ProjectMark);

            // Loaded projects get their own icon; otherwise the unloaded project icon is used.
            var iconId = project != null
                ? presentationService.GetIcon(project)
                : ProjectModelThemedIcons.UnloadedProject.Id;

            // Unloaded projects show their mark name followed by a gray "unloaded" text.
            if (project == null)
            {
                return new RichText(ProjectMark.Name.NON_LOCALIZABLE())
                        .Append(Strings.Unloaded_Text, new TextStyle(JetFontStyles.Regular, JetRgbaColors.Gray))
                        .GetBeRichText(BeControls.GetIcon(iconId, iconHost));
            }

            return ProjectMark.Name.NON_LOCALIZABLE().GetBeLabel(BeControls.GetIcon(iconId, iconHost));
        }

        public void NavigateToSolutionExplorer()
        {
            // The frontend gets both the file path and the view id of the mark.
            var filePath = ProjectMark.Location.FullPath;
            var frontendId = mySolution.GetComponent<ProjectModelViewHost>().GetIdByItem(ProjectMark);
            mySolution.GetProtocolSolution().GetRiderNavigationModel()
                .NavigateToSolutionView(new RdSolutionViewNavigation(filePath, frontendId));
        }
    }

    [ShellComponent]
    public class RiderSafeDeleteProjectsHelper : SafeDeleteProjectsHelper
    {
        public override List<IProjectToDelete> GetProjectsToDelete(ISolution solution, IDataContext context)
        {
            // Missing project marks in the context give an empty list rather than null.
            return (context.GetData(RiderProjectModelDataConstants.PROJECT_MARKS) ?? new IProjectMark[] { })
                .Select(x => (IProjectToDelete)new RiderProjectToDelete(solution, x)).ToList();
        }

        [CanBeNull]
        private VirtualFileSystemPath GetBaseIntermediateDirectory([NotNull] IProject project)
        {
            // Returns null when the property has no single requested value. Otherwise the value is
            // resolved against the project file's directory, so "obj" for /src/App/App.csproj
            // becomes /src/App/obj.
            var virtualPath = project.GetUniqueRequestedProjectProperty("BaseIntermediateOutputPath");
            if (virtualPath == null)
                return null;
            return VirtualFileSystemPath.ParseRelativelyTo(virtualPath, project.ProjectFileLocation.Directory);
        }

        public override void DeleteWithDisabledUndo(ISolution solution, VirtualFileSystemPath fileSystemPath)
        {
            var rdSolution = solution.GetProtocolSolution();
            var request = new RdDeleteRequest(fileSystemPath.FullPath, true);

            // The delete request goes to the frontend file system model through a synchronous
            // call.
            rdSolution.GetFileSystemModel().Delete.Sync(request);
        }

        public override void RemoveProjectReference(ISolution solution, IProjectToProjectReference reference)
        {
            // The cookie commits when disposed at the end of the method. A reference that cannot
            // be removed is left alone without any report.
            using var cookie = solution.CreateTransactionCookie(DefaultAction.Commit, "Remove Project Reference");
            if (cookie.CanRemoveModuleReference(reference, out _))
                cookie.RemoveModuleReference(reference);
        }

        public override void SuspendAsyncProjectsReload(Lifetime lifetime, ISolution solution)
        {
            // Reloading stays suspended until the given lifetime ends.
            solution.ProjectsHostContainer()
                .GetComponent<ISolutionHost>().SuspendAsyncProjectsReloading(lifetime);
        }

        private IEnumerable<VirtualFileSystemPath> GetBuildDirectories(IProject project)
        {
            // Output directories and the intermediate directory are merged, with nulls and
            // duplicates removed. Only paths under the project's location are kept: bin/Debug
            // inside the project folder stays, while ../shared/bin is dropped.
            return project.GetOutputDirectories().Concat(GetBaseIntermediateDirectory(project))
                .WhereNotNull()
                .Distinct()
                .Where(path => project.Location.IsPrefixOf(path));
        }
    }
}
