/*
 * Turns project-host sync callbacks into two signals. An update resolves its mark to a project in
 * the solution and fires Updated, and a removal fires the raw project mark on Removed.
 */
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.Rider.Backend.Features.Xamarin;

[SolutionInstanceComponent]
public class ProjectUpdatedListener : SolutionHostSyncListener
{
    private readonly ISolution mySolution;
        
    public ISignal<IProject> Updated { get; }
    public ISignal<IProjectMark> Removed { get; }

    public ProjectUpdatedListener(ISolution solution)
    {
        mySolution = solution;
        Updated = new Signal<IProject>("DotnetProjectUpdated");
        Removed = new Signal<IProjectMark>("DotnetProjectRemoved");
    }
        
    public override void AfterRemoveProject(ProjectHostChange change)
    {
        Removed.Fire(change.ProjectMark!);
    }

    public override void AfterUpdateProject(ProjectHostChange change)
    {
        var project = mySolution.GetProjectByMark(change.ProjectMark);
        // A mark that the solution cannot resolve to a project produces no Updated notification.
        if (project == null) return;
        Updated.Fire(project);
    }
}
