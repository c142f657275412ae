/*
 * Resolves bundled-file locations for non-local interaction contexts by forwarding each request
 * over the InteractionContextModel and converting the returned path with FromRd. Each getter
 * passes the context's ContextId so the other side answers for that specific environment, and it
 * waits for the synchronous call to return before handing back the path.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interaction.Files;
using JetBrains.Application.Parts;
using JetBrains.IDE;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Tasks;
using JetBrains.Util;

namespace JetBrains.Ijent;

[ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
public class BundledFileResolverThroughIjent(
  [NotNull] InteractionContextModel interactionContextModel)
  : IBundledFileResolver
{
  public int Priority => 1;

  /// <summary>
  /// Local contexts are left to other resolvers.
  /// </summary>
  public bool IsApplicable(IInteractionContext context) => !context.IsLocal();

  public VirtualFileSystemPath GetFileFromBinDir(IInteractionContext context, string name) =>
    interactionContextModel
      .GetBundledFile.SyncInterruptible(new RdGetBundledFileArgs(context.ContextId, name))
      .FromRd();


  public VirtualFileSystemPath GetLogFolder(IInteractionContext context) =>
    interactionContextModel
      .GetLogFolder.SyncInterruptible(context.ContextId)
      .FromRd();

  public VirtualFileSystemPath GetBundledDotNet(IInteractionContext context) =>
    interactionContextModel
      .GetBundledDotnet.SyncInterruptible(context.ContextId)
      .FromRd();
}
