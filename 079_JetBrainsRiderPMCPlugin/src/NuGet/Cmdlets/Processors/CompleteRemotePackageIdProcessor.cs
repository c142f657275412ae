/*
 * Offers completions for remote NuGet package ids. It resolves the feeds named by the input's
 * source, stores them on the processing context, asks the completion manager for ids that match
 * the typed prefix on those feeds, and writes the result back to the session.
 */
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class CompleteRemotePackageIdProcessor(NuGetCmdletService nuGetCmdletService,
    ArgumentCompletionManager completionManager)
    : RdCmdletProcessor<NuGetCmdletProcessingContext<CompleteRemotePackageIdInputData>>
{
    protected override async Task ProcessRecordCoreAsync()
    {
        var context = Context;
        var feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(
            Context.InputData.Source,
            Context.SelectedItemProvider, Session, Lifetime);
        // The completion call below reads the feeds back through Context.Feeds, so this assignment
        // has to come before it.
        context.Feeds = feeds;
        var completionResults = await completionManager.CompleteRemotePackageIdAsync(Lifetime,
            Context.InputData.Prefix, Context.Feeds, Context.InputData.IncludePrerelease);
        // All completion results go out as one object in a single write.
        Session.WriteObject(completionResults);
    }
}
