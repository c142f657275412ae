using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Utils
{
  public static class AppDomainInfoEx
  {
    /// <summary>The full name of the module's assembly; null when its metadata cannot be read.</summary>
    [CanBeNull]
    public static string GetFullName([NotNull] this Mono.Debugging.Client.AppDomainsInfo.IModuleInfo module) => module.Metadata?.MetadataAssembly?.AssemblyName?.FullName;

    /// <summary>The modules of all assemblies loaded into the domain.</summary>
    [NotNull]
    public static IEnumerable<IModuleInfo> GetAllModules([NotNull] this IAppDomainInfo appDomainInfo) => appDomainInfo.Modules;
  }
}
