/*
 * Runs after a NuGet package is uninstalled from a project. When no other project still referenced
 * the package and the project manages package versions centrally, it asks the front end whether to
 * remove the package's version entry. This is a two-step exchange: Run fires a request over the
 * protocol, and the subscription made in the constructor handles the front end's acceptance. On
 * acceptance, the PackageVersion item for that package is removed from Directory.Packages.props
 * through the project's MSBuild host.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.MSBuild;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet.Operations;

[SolutionComponent]
public class RiderNuGetRemoveLastCpmReferenceOperation : INuGetPostUninstallOperation
{
    private readonly ShellLocks myLocks;
    private readonly ISolution mySolution;
    private readonly SolutionModel mySolutionModel;
    private readonly ProjectModelViewHost myProjectModelViewHost;

    /// <summary>
    /// The host is looked up again on every access, through the solution model's current solution.
    /// </summary>
    private RdNuGetHost RdHost => mySolutionModel.GetCurrentSolution().GetNuGetHost();

    public RiderNuGetRemoveLastCpmReferenceOperation(Lifetime lifetime, ShellLocks locks, ISolution solution,
        SolutionModel solutionModel, ProjectModelViewHost projectModelViewHost)
    {
        myLocks = locks;
        mySolution = solution;
        mySolutionModel = solutionModel;
        myProjectModelViewHost = projectModelViewHost;

        // The acceptance returns the same project id and package id that were sent in the request.
        // The subscription ends with the component's lifetime.
        RdHost.NuGetOperator.RequestRemovePackageVersionAccept.Advise(lifetime,
            result => { DeletePackageVersionItem(result.ProjectId, result.PackageId); });
    }

    /// <summary>
    /// stateBeforeOperation lists the package ids each project referenced before the uninstall. If
    /// any other project listed packageId, the shared version entry is still needed, so no request
    /// is made. The returned task is always already completed, because the request is only queued.
    /// </summary>
    public Task Run(IProject project, string packageId, IDictionary<IProject, string[]> stateBeforeOperation)
    {
        if (stateBeforeOperation.Any(x =>
                !Equals(x.Key, project) && x.Value.Contains(packageId)))
            return Task.CompletedTask;
        ProcessIfLastCentralPackageManagedReference(project, packageId);
        return Task.CompletedTask;
    }

    private void ProcessIfLastCentralPackageManagedReference(IProject project, string packageId)
    {
        // The property value is trimmed and lowercased before it is checked, so " True " is passed
        // as "true", and a missing property is passed as null.
        if (!IsCentralPackageManagement(project))
            return;

        // The project is sent as a view-model id so the front end can return it, and
        // DeletePackageVersionItem maps that id back to the project.
        var projectId = myProjectModelViewHost.GetIdByItem(project);

        // The protocol signal is fired through ExecuteOrQueue under the shell locks instead of
        // directly from the uninstall path.
        myLocks.ExecuteOrQueue("Fire RequestRemovePackageVersion", () =>
            RdHost.NuGetOperator.RequestRemovePackageVersion.Fire(
                new RdNuGetRemovePackageVersionRequest(projectId, packageId)));
    }

    private void DeletePackageVersionItem(int projectId, string packageId)
    {
        var project = myProjectModelViewHost.GetItemById<IProject>(projectId);
        // A project without a project mark cannot be edited through a project host, so the
        // acceptance is ignored.
        var projectMark = project.GetProjectMark();
        if (projectMark == null)
            return;

        var projectHost = GetProjectHost(projectMark);
        // The edit only happens for projects hosted by MSBuild. For any other host, or when no
        // SolutionHost is available, the acceptance has no effect.
        projectHost?.EditProject(projectMark, session =>
        {
            // The identity matches the item by its item type, PackageVersion, and by the package
            // id used as its include value.
            var identity = ProjectItemIdentityFactory.Create("PackageVersion", packageId, null);
            MsBuildProjectModelOperations.RemoveItem(session, projectMark, identity, false,
                "Directory.Packages.props");
        });
    }

    /// <summary>
    /// This returns null when the container has no SolutionHost or when the project's host is not
    /// an MsBuildProjectHost.
    /// </summary>
    private MsBuildProjectHost GetProjectHost(IProjectMark projectMark) =>
        mySolution.ProjectsHostContainer().TryGetComponent<SolutionHost>()
            ?.GetProjectHost(projectMark) as MsBuildProjectHost;

    private static bool IsCentralPackageManagement(IProject project) =>
        MSBuildProjectUtil.IsCentralPackageManaged(project
            .GetUniqueRequestedProjectProperty("ManagePackageVersionsCentrally")?.Trim().ToLowerInvariant());
}
