using System;
using System.Reflection;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Client.Events
{
  /// <summary>A module was loaded or unloaded: its info, or (where the runtime reports it before its info is made) its assembly's name, location, domain and MVID.</summary>
  public class ModuleLoadedEventArgs : EventArgs
  {
    public ModuleLoadedEventArgs([NotNull] IModuleInfo moduleInfo) => ModuleInfo = moduleInfo;

    public ModuleLoadedEventArgs([NotNull] AssemblyName assemblyName, [CanBeNull] string location, [CanBeNull] string appDomainName, Guid mvid)
    {
      AssemblyName = assemblyName;
      Location = location;
      AppDomainName = appDomainName;
      Mvid = mvid;
    }

    [CanBeNull] public IModuleInfo ModuleInfo { get; }

    [CanBeNull] public AssemblyName AssemblyName { get; }

    [CanBeNull] public string Location { get; }

    [CanBeNull] public string AppDomainName { get; }

    public Guid Mvid { get; }
  }
}
