/*
 * Answers a project-listing cmdlet request by writing projects to the session. It first checks the
 * solution state and stores the currently selected project in the context, then picks one of three
 * outputs from the input: every NuGet project, only the selected project, or the projects whose
 * names match. Each project is mapped with GetRealProject and converted with ToRd before it is
 * written, and projects that map to null are left out.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;
using System.Linq;
using System.Threading.Tasks;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
    [SolutionComponent(InstantiationEx.LegacyDefault)]
    public class GetProjectProcessor : RdCmdletProcessor<NuGetCmdletProcessingContext<GetProjectInputData>>
    {
        private NuGetCmdletService myService;
        private PMCNuGetSolutionManager mySolutionManager;
        private ProjectModelViewHost myHost;

        public GetProjectProcessor(NuGetCmdletService nuGetCmdletService, PMCNuGetSolutionManager nuGetSolutionManager,
            ProjectModelViewHost projectModelViewHost)
        {
            myService = nuGetCmdletService;
            mySolutionManager = nuGetSolutionManager;
            myHost = projectModelViewHost;
        }

        protected override async Task ProcessRecordCoreAsync()
        {
            myService.CheckSolutionState();

            var ctx = Context;
            var proj = await myService.GetSelectedProjectAsync(string.Empty, ctx.Operations,
                ctx.SelectedItemProvider, ctx.Lifetime);
            // Stored before branching because GetSelectedProject reads the selection back from the
            // context.
            ctx.Project = proj;

            // All wins over Name, so any names given alongside it are ignored.
            if (Context.InputData.All)
            {
                await GetAllProjectsAsync();
            }
            else if (Context.InputData.Name.IsEmpty())
            {
                GetSelectedProject();
            }
            else
            {
                await GetProjectsByNameAsync();
            }
        }

        private async Task GetAllProjectsAsync()
        {
            // Runs before the project query, so the list is taken from a loaded solution.
            mySolutionManager.EnsureSolutionIsLoaded();
            var projects = (await mySolutionManager.GetNuGetProjectsAsync()).
                SelectNotNull(mySolutionManager.GetRealProject).ToList();
            Session.WriteObject(projects.Select(p => p.ToRd(myHost)));
        }

        private async Task GetProjectsByNameAsync()
        {
            var names = await myService.GetAllValidProjectNamesAsync();
            // Names are matched against the valid names fetched just above, and matches that map
            // to no real project are dropped.
            var projects = (await Session.MatchProjectNamesAsync(Lifetime, Context.InputData.Name, names,
                mySolutionManager)).Select(mySolutionManager.GetRealProject).
                Where(p => p != null).ToList();

            // When nothing matches, nothing is written to the session.
            if (projects.Any())
            {
                Session.WriteObject(projects.Select(p => p.ToRd(myHost)));
            }
        }

        private void GetSelectedProject()
        {
            // With no selected project, nothing is written.
            if(Context.Project == null) { return; }
            var project = mySolutionManager.GetRealProject(Context.Project);
            if(project != null)
                Session.WriteObject(project.ToRd(myHost));

        }
    }
}
