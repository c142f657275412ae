/*
 * Extension helpers over the debugger's app-domain model that flatten domains into assemblies and
 * modules, find corlib modules, find modules by module version id, gather Roslyn metadata
 * references and locate symbol documents. The sequences are built with LINQ, so the domains are
 * walked only when a result is iterated. The symbol-document helpers first ask the symbol manager
 * for a symbol URL and fall back to its best user path when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Utils
{
  public static class AppDomainsInfoUtil
  {
    [NotNull]
    public static IEnumerable<IAssemblyInfo<TAssembly, TModule>> GetAllAssemblies<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager)
    {
      // Assemblies of every domain are concatenated; no de-duplication is done across domains.
      return manager.GetAllAppDomains().SelectMany(x => x.GetAllAssemblies());
    }

    [NotNull]
    public static IEnumerable<IModuleInfo<TModule>> GetAllModules<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager)
    {
      return manager.GetAllAssemblies().SelectMany(x => x.GetAllModules());
    }

    [NotNull]
    public static IEnumerable<IModuleInfo<TModule>> GetAllModules<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainInfo<TAppDomain, TAssembly, TModule> appDomainInfo)
    {
      return appDomainInfo.GetAllAssemblies().SelectMany(x => x.GetAllModules());
    }


    [NotNull, ItemNotNull]
    public static IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<TModule>>>
      GetSymbolDocumentsWithModules<TModule>(
        this IVirtualPathSymbolManager symbolManager, IAppDomainsManager<TModule> appDomainsManager)
    {
      // Null means no symbol URL, so documents are looked up by the manager's best user path
      // instead.
      var symbolUrl = symbolManager.TryGetSymbolUrl();
      if (symbolUrl == null)
        return appDomainsManager.GetSymbolDocumentsWithModules(symbolManager.ResolveBestUserPath());
      return appDomainsManager.GetSymbolDocumentsWithModules(symbolUrl);
    }

    [CanBeNull]
    public static IModuleInfo<TModule> GetCorLibModule<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager)
    {
      // The first non-null corlib in domain order, or null when no domain has one.
      return manager.GetAllCorLibModules().FirstOrDefault();
    }

    [NotNull]
    public static IEnumerable<IModuleInfo<TModule>> GetAllCorLibModules<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager)
    {
      // Domains whose CorLib is null are skipped.
      return manager.GetAllAppDomains().SelectNotNull(x => x.CorLib);
    }

    [NotNull, ItemNotNull]
    public static IEnumerable<MetadataReferenceForRoslyn>
      GetMetadataReferencesForRoslyn<TAppDomain, TAssembly, TModule>(
        [NotNull] this IAppDomainInfo<TAppDomain, TAssembly, TModule> appDomainInfo)
    {
      // Assemblies without a Roslyn metadata reference are dropped.
      return appDomainInfo.GetAllAssemblies().Select(x => x.MetadataReferenceForRoslyn)
        .WhereNotNull();
    }

    [NotNull, ItemNotNull]
    public static IEnumerable<MetadataReferenceForRoslyn>
      GetMetadataReferencesForRoslyn<TAppDomain, TAssembly, TModule>(
        [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager,
        [NotNull] TAppDomain appDomain)
    {
      var appDomainInfo = manager.TryGetAppDomainInfo(appDomain);
      // An unknown app domain yields an empty sequence rather than null.
      return appDomainInfo?.GetMetadataReferencesForRoslyn() ??
             EmptyArray<MetadataReferenceForRoslyn>.Instance;
    }

    [NotNull]
    public static IEnumerable<IModuleInfo<TModule>> GetModulesForMvid<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainsManager<TAppDomain, TAssembly, TModule> manager,
      Guid mvid)
    {
      // Guid.Empty is rejected with ArgumentException; the check runs when the method is called,
      // not when the result is enumerated.
      if (mvid == Guid.Empty) throw new ArgumentException();
      // Yields at most one module per domain, the first whose Mvid matches, and skips domains
      // without a match.
      return manager.GetAllAppDomains().SelectNotNull(x => x.GetModuleForMvid(mvid));
    }

    [CanBeNull]
    public static IModuleInfo<TModule> GetModuleForMvid<TAppDomain, TAssembly, TModule>(
      [NotNull] this IAppDomainInfo<TAppDomain, TAssembly, TModule> appDomainInfo,
      Guid mvid)
    {
      if (mvid == Guid.Empty) throw new ArgumentException("mvid is Empty");
      return appDomainInfo.GetAllModules().FirstOrDefault(x => x.Mvid == mvid);
    }

    [CanBeNull]
    public static IManagedSymbolDocument TryGetDocumentForModule(
      [NotNull] this IVirtualPathSymbolManager manager,
      [NotNull] IModuleInfo moduleInfo)
    {
      // Uses the same URL-first, user-path-fallback order as GetSymbolDocumentsWithModules, but
      // for a single module; the result may be null.
      var symbolUrl = manager.TryGetSymbolUrl();
      if (symbolUrl == null)
        return moduleInfo.GetDocument(manager.ResolveBestUserPath());

      return moduleInfo.GetDocument(symbolUrl);
    }
  }
}
