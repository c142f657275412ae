// Stand-in for the coverage core's shared components: the shell's threading.
using JetBrains.Application.Components;
using JetBrains.Application.Threading;

namespace JetBrains.dotCover.Shared.SimpleContainer
{
  public static class SharedComponentsFactory
  {
    public static void AddShellComponents(ComponentContainer container) =>
      container.RegisterTypes(new[] { typeof(ShellLocks) });
  }
}
