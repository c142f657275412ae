using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Utils
{
  public static class AppDomainInfoEx
  {
    /// <summary>The modules of all assemblies loaded into the domain.</summary>
    [NotNull]
    public static IEnumerable<IModuleInfo> GetAllModules([NotNull] this IAppDomainInfo appDomainInfo) => appDomainInfo.Modules;
  }
}
