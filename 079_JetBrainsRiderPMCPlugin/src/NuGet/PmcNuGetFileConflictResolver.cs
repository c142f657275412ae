/*
 * Lets an ambient NuGetFileConflictResolverContext answer NuGet file conflict prompts, so a flow
 * that has set a current context decides the conflict action instead of the inherited Rider
 * resolver.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.Rider.Backend.Features.NuGet;
using NuGet.ProjectManagement;
using FileConflictAction = NuGet.ProjectManagement.FileConflictAction;

namespace JetBrains.Rider.PMC.Plugin.NuGet
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class PmcNuGetFileConflictResolver : RiderNuGetFileConflictResolver,
    IHideImplementation<RiderNuGetFileConflictResolver>
  {
    public PmcNuGetFileConflictResolver(Lifetime lifetime, IShellLocks locks, IDialogHost dialogHost,
      NuGetOptionsProvider optionsProvider) : base(lifetime, locks, dialogHost, optionsProvider)
    {
    }

    public override FileConflictAction ShowFileConflictResolution(string message)
    {
      // When no current context is set and Current is null, the message goes unchanged to the base
      // resolver.
      return NuGetFileConflictResolverContext.Current?.ShowFileConflictResolution(message)
             ?? base.ShowFileConflictResolution(message);
    }
  }
}
