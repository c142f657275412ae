/*
 * Routes NuGet package lookups into the IDE's NuGet tool window. The project is mapped to its
 * project-view id, the query becomes a search term for the lookup mode, and both are passed to the
 * current solution's NuGet host.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.PsiSearching;
using JetBrains.ProjectModel.NuGet.ToolWindow;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Env;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.Rider.Backend.Features.NuGet.ToolWindow;

[SolutionComponent]
public class RiderNuGetToolWindowAdapter : NuGetToolWindowAdapter
{
    private readonly SolutionModel mySolutionModel;
    private readonly ProjectModelViewHost myProjectModelViewHost;


    /// <summary>
    /// Looked up again on every access from whichever solution is current, instead of being stored
    /// in a field.
    /// </summary>
    private RdNuGetHost RdHost => mySolutionModel.GetCurrentSolution().GetNuGetHost();

    public RiderNuGetToolWindowAdapter(SolutionModel solutionModel, ProjectModelViewHost projectModelViewHost)
    {
        mySolutionModel = solutionModel;
        myProjectModelViewHost = projectModelViewHost;
    }

    /// <summary>
    /// Always reports true, without checking any solution state.
    /// </summary>
    public override bool IsAvailable => true;

    public override void ShowLookupTab(string searchQuery, NuGetLookupMode lookupMode, bool extendedSearch = false, IProject project = null)
    {
        var id = myProjectModelViewHost.GetIdByItem(project);
        var term = lookupMode.ToSmartSearchTerm(searchQuery);

        RdHost.FindViaToolWindow(new RdNuGetFindViaToolWindowArgs(id, term));
    }
}
