/*
 * Answers Get-Package from Context.InputData along one of three paths. With ListAvailable it
 * resolves the feeds, pages the remote search with Skip and First and writes the converted
 * packages, returning before any solution check. Otherwise it checks the solution state, stores
 * the chosen projects in Context.Projects and reads their installed packages with the filter and
 * paging; without Updates these are written as they are. With Updates it then resolves
 * Context.Feeds and asks them for the latest package of each installed reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;

/// <summary>
/// Get-Package: the packages installed in the solution's projects, or in the named one, whose ids
/// start with the filter, paged by Skip and First; with ListAvailable the packages of the package
/// source instead, and with Updates the installed packages that the source has newer versions of.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class GetPackageProcessor(NuGetCmdletService nuGetCmdletService, PMCNuGetSolutionManager nuGetSolutionManager,
    InstalledPackageProvider installedPackageProvider, RemotePackageProvider remotePackageProvider,
    PowerShellPackageFactory powerShellPackageFactory) : RdCmdletProcessor<GetPackageProcessingContext>
{
    protected override async Task ProcessRecordCoreAsync()
    {
        var input = Context.InputData;
        if (input.ListAvailable)
        {
            // Each search error is written to the session as an error message through the callback
            // passed below.
            Context.Feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(input.Source,
                Context.SelectedItemProvider, Session, Lifetime);
            // Skip and Take page the search results before conversion: Skip 10 with First 5 keeps
            // the 11th to 15th hits.
            var found = remotePackageProvider.SearchForPackages(Context.Feeds, input.Filter, input.IncludePrerelease,
                error => Session.WriteMessage(RdMessageLevel.Error, error), Lifetime).Skip(input.Skip).Take(input.First);
            Session.WriteObject(await powerShellPackageFactory.GetPowerShellRemotePackagesAsync(found, input.AllVersions, Lifetime));
            return;
        }

        nuGetCmdletService.CheckSolutionState();
        // A null or empty ProjectName means every NuGet project of the solution; otherwise the
        // list holds only the selected project.
        Context.Projects = string.IsNullOrEmpty(input.ProjectName)
            ? (await nuGetSolutionManager.GetNuGetProjectsAsync()).ToList()
            : new List<NuGetProject> { await nuGetCmdletService.GetSelectedProjectAsync(input.ProjectName, Session, Context.SelectedItemProvider, Lifetime) };
        // With no First given, every package after the skipped ones is listed.
        var installed = await installedPackageProvider.GetInstalledPackagesAsync(Context.Projects, input.Filter, input.Skip,
            input.First > 0 ? input.First : null, Lifetime);
        if (!input.Updates)
        {
            Session.WriteObject(powerShellPackageFactory.GetPowerShellInstalledPackages(installed, input.AllVersions, Lifetime));
            return;
        }

        Context.Feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(input.Source,
            Context.SelectedItemProvider, Session, Lifetime);
        // The references are looked up in turn, each awaiting its own call to the feeds.
        foreach (var (project, references) in installed)
        foreach (var reference in references)
        {
            var latest = await remotePackageProvider.GetLatestPackageAsync(Context.Feeds, project, reference.PackageIdentity,
                input.IncludePrerelease, Lifetime);
            // A reference the feeds have no package for is skipped.
            if (latest == null) continue;
            var update = await powerShellPackageFactory.GetPowerShellUpdatePackageAsync(latest, reference.PackageIdentity.Version,
                project, input.AllVersions, Lifetime);
            // An update is written only when it carries at least one version.
            if (update.Versions.Count > 0) Session.WriteObject(update);
        }
    }
}
