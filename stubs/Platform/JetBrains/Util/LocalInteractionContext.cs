// Stand-in for the vendor platform's LocalInteractionContext: the machine the IDE runs on (the
// same machine as InteractionContext.Local).
using System;

namespace JetBrains.Util
{
  public sealed class LocalInteractionContext : IInteractionContext
  {
    public static readonly LocalInteractionContext Instance = new LocalInteractionContext();

    private LocalInteractionContext() { }

    public string ContextId => InteractionContext.Local.ContextId;
    public bool IsWindowsContext => OperatingSystem.IsWindows();
    public IVirtualFileSystemInteraction VirtualFileSystemInteraction => InteractionContext.Local.VirtualFileSystemInteraction;
  }
}
