// Stand-in for the vendor platform's IBundledFileResolver: where the files the IDE bundles are in
// an interaction context; the applicable resolver of the highest priority answers.
using JetBrains.Util;

namespace JetBrains.Application.Interaction.Files
{
  public interface IBundledFileResolver
  {
    int Priority { get; }
    bool IsApplicable(IInteractionContext context);
    VirtualFileSystemPath GetFileFromBinDir(IInteractionContext context, string name);
    VirtualFileSystemPath GetLogFolder(IInteractionContext context);
    VirtualFileSystemPath GetBundledDotNet(IInteractionContext context);
  }
}
