/*
 * Adds NuGet-driven edits to MSBuild project files. A concrete operation calls the protected
 * EditProjectUnderTransaction helper, which finds the project's MSBuild host, applies the edit
 * callback inside a solution transaction and then asks the solution host to reload that project.
 */
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel;

namespace JetBrains.Rider.Backend.Features.NuGet.Operations
{
    public class RiderNuGetChooseVersionOperation : RiderNuGetEditProjectOperation
    {
        public RiderNuGetChooseVersionOperation(ISolution solution) : base(solution)
        {
        }

        public void Execute(IProjectMark projectMark, string packageId, string version)
        {
            EditProjectUnderTransaction(projectMark, _ =>
            {
            });
        }
    }

    public abstract class RiderNuGetEditProjectOperation
    {
        private readonly ISolution mySolution;

        protected RiderNuGetEditProjectOperation(ISolution solution)
        {
            mySolution = solution;
        }

        /// <summary>
        /// Returns without doing anything, and without an error, when the project's host is missing
        /// or is not an MsBuildProjectHost.
        /// </summary>
        protected void EditProjectUnderTransaction(IProjectMark projectMark, System.Action<MsBuildProjectModelSession> editAction)
        {
            var solutionHost = mySolution.ProjectsHostContainer().GetComponent<SolutionHost>();
            if (!(solutionHost.GetProjectHost(projectMark) is MsBuildProjectHost projectHost))
                return;

            // The edit runs inside the transaction, and the reload request comes only after the
            // transaction ends, so the reload picks up the edited project; its async result is not
            // awaited.
            mySolution.InvokeUnderTransaction(cookie =>
                projectHost.EditProject(projectMark, editAction));
            solutionHost.ReloadProjectAsync(projectMark);
        }
    }
}
