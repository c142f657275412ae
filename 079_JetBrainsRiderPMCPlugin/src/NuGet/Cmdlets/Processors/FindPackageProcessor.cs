/*
 * Finds remote NuGet packages for the console. It first resolves the selected feeds and stores
 * them on the context. It then runs one of three searches chosen by input flags: an exact id
 * lookup, an id-prefix completion, or a general search. The prefix completion and the general
 * search page their results with Skip and First. Each path turns what it finds into console
 * package objects and writes them to the session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession.Caches;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class FindPackageProcessor(NuGetCmdletService nuGetCmdletService, RemotePackageProvider remotePackageProvider,
    PowerShellPackageFactory powerShellPackageFactory) : RdCmdletProcessor<NuGetCmdletProcessingContext<FindPackageInputData>>
{
    protected override async Task ProcessRecordCoreAsync()
    {
        var context = Context;
        var feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(
            Context.InputData.Source,
            Context.SelectedItemProvider, Session, Lifetime);
        context.Feeds = feeds;
        // ExactMatch is checked first, so when both flags are set the exact lookup runs and
        // StartsWith is ignored.
        if (Context.InputData.ExactMatch)
        {
            await PerformExactMatchSearchAsync();
        }
        else if (Context.InputData.StartsWith)
        {
            await PerformPrefixSearchAsync();
        }
        else
        {
            await PerformSearchAsync();
        }
    }

    private async Task PerformExactMatchSearchAsync()
    {
        var package =
            await remotePackageProvider.FindExactPackageAsync(Context.Feeds, Context.InputData.Id,
                Context.InputData.IncludePrerelease, Lifetime);
        // When no package matches, nothing is written and no error is reported.
        if (package == null) return;
        var remotePackage =
            await powerShellPackageFactory.GetPowerShellRemotePackageAsync(package, Context.InputData.AllVersions,
                Lifetime);
        Session.WriteObject(remotePackage);
    }

    private async Task PerformSearchAsync()
    {
        // The search reports feed errors through the errors.Add callback instead of failing, so
        // results from the feeds that do work can still be returned.
        List<string> errors = [];
        // Paging keeps items after the first Skip results, up to First of them. For example, Skip
        // 20 and First 10 yield results 21 to 30.
        var packages = remotePackageProvider.SearchForPackages(Context.Feeds, Context.InputData.Id,
                Context.InputData.IncludePrerelease, errors.Add, Lifetime)
            .Skip(Context.InputData.Skip)
            .Take(Context.InputData.First);
        var remotePackages =
            await powerShellPackageFactory.GetPowerShellRemotePackagesAsync(packages, Context.InputData.AllVersions,
                Lifetime);
        Session.WriteObject(remotePackages);
        // Collected errors are written after the results, one error-level message each.
        foreach (var error in errors)
        {
            Session.WriteMessage(RdMessageLevel.Error, error);
        }
    }

    private async Task PerformPrefixSearchAsync()
    {
        var idsEnumerable = await remotePackageProvider.CompletePackageIdAsync(Context.Feeds, Context.InputData.Id,
            Context.InputData.IncludePrerelease, Lifetime);
        // Paging is applied to the ids before any version lookup, so at most First ids are
        // resolved below.
        var ids = idsEnumerable
            .Skip(Context.InputData.Skip)
            .Take(Context.InputData.First);
        // Only this path passes the input's Version, so the version filter has no effect on the
        // exact lookup or the general search.
        var remotePackages =
            await powerShellPackageFactory.GetPowerShellPackagesAsync(Context.Feeds, ids, Context.InputData.Version,
                Context.InputData.IncludePrerelease, Context.InputData.AllVersions, Lifetime);
        Session.WriteObject(remotePackages);
    }
}
