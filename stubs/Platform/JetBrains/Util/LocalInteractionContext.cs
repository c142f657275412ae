// Stand-in for the vendor platform's LocalInteractionContext: the machine the IDE runs on.
using System;

namespace JetBrains.Util
{
  public sealed class LocalInteractionContext
  {
    public static readonly LocalInteractionContext Instance = new LocalInteractionContext();

    private LocalInteractionContext() { }

    public bool IsWindowsContext => OperatingSystem.IsWindows();
  }
}
