/*
 * Offers completions for the versions of one remote NuGet package. It resolves the feeds named by
 * the input's source and stores them on the processing context. It then asks the completion
 * manager for versions of the given package id that match the typed prefix, and writes the result
 * to the session.
 */
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession.Caches;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class CompleteRemotePackageVersionProcessor(NuGetCmdletService nuGetCmdletService,
    ArgumentCompletionManager completionManager)
    : RdCmdletProcessor<NuGetCmdletProcessingContext<CompleteRemotePackageVersionInputData>>
{
    protected override async Task ProcessRecordCoreAsync()
    {
        var context = Context;
        var feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(
            Context.InputData.Source,
            Context.SelectedItemProvider, Session, Lifetime);
        // The version completion below reads Context.Feeds, so the feeds must be stored first.
        context.Feeds = feeds;
        // Unlike id completion, this call also passes the package id, so it can list versions of
        // that one package.
        var completionResults = await completionManager.CompleteRemotePackageVersionAsync(Lifetime,
            Context.InputData.Prefix, Context.InputData.Id, Context.Feeds, Context.InputData.IncludePrerelease);
        Session.WriteObject(completionResults);
    }
}
