using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Client.Events
{
  public class ModuleLoadedEventArgs : EventArgs
  {
    public ModuleLoadedEventArgs([NotNull] IModuleInfo moduleInfo) => ModuleInfo = moduleInfo;

    [NotNull] public IModuleInfo ModuleInfo { get; }
  }
}
