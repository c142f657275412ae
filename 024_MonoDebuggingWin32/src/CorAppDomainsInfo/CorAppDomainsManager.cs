/*
 * Tracks the debuggee's app domains as a three-level tree of domain, assembly and module infos,
 * each level an ObjectInfoHolder keyed by the COM object itself. A module lookup climbs from the
 * module to its assembly and domain, then creates any missing level on the way down, so a module
 * asked for early is registered with its parents. One MetadataLoader is owned here, is tied to the
 * session lifetime and is handed down to every level. As module metadata storage, clearing a
 * module's metadata means dropping its module info, so the next request reads it anew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Win32.CorAppDomainsInfo
{
  /// <summary>
  /// The app domains of the debuggee, each with the assemblies and modules loaded into it, as the
  /// runtime's events report them. A module that is asked for before its event is added with its
  /// assembly and domain.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorAppDomainsManager : ObjectInfoHolder<ICorDebugAppDomain, ICorDebugAppDomain, CorAppDomainInfo>,
    IAppDomainsManager<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>, Metadata.IModuleMetadataStorage
  {
    /// <summary>
    /// Shared by every domain, assembly and module info created under this manager.
    /// </summary>
    private readonly MetadataLoader myMetadataLoader = new();

    public CorAppDomainsManager(Lifetime lifetime) : base(lifetime)
    {
      // Ties the loader's release to the end of the session lifetime.
      lifetime.OnTermination(myMetadataLoader);
    }

    public MetadataLoader MetadataLoader => myMetadataLoader;

    /// <summary>
    /// Creates the module info and its assembly and domain infos if they are missing, so metadata
    /// can be had before the module's load has been handled.
    /// </summary>
    public Debugger.Common.MetadataAndPdb.DebuggerModuleMetadata GetModuleMetadata(ICorDebugModule module) => GetOrCreateModuleInfo(module).Metadata;

    /// <summary>The module's metadata is read anew when it is next asked for (its module info is dropped).</summary>
    public void ClearMetadataForModule(ICorDebugModule module) => RemoveModuleInfo(module);

    protected override ICorDebugAppDomain GetKey(ICorDebugAppDomain obj) => obj;

    protected override CorAppDomainInfo CreateObjectInfo(Lifetime lifetime, ICorDebugAppDomain obj) => new(lifetime, obj, myMetadataLoader);

    [NotNull]
    public CorAppDomainInfo GetOrCreateAppDomainInfo([NotNull] ICorDebugAppDomain appDomain) => GetOrCreateObjectInfo(appDomain);

    [CanBeNull]
    public CorAppDomainInfo TryGetAppDomainInfo([NotNull] ICorDebugAppDomain appDomain) => TryGetObjectInfo(appDomain);

    public bool RemoveAppDomainInfo([NotNull] ICorDebugAppDomain appDomain) => RemoveObjectInfo(appDomain);

    [NotNull]
    public IEnumerable<CorAppDomainInfo> GetAllAppDomains() => GetAllObjectsInfo();

    [NotNull]
    public CorModuleInfo GetOrCreateModuleInfo([NotNull] ICorDebugModule module)
    {
      var assembly = module.GetAssembly();
      // The domain is read from the module's own assembly, so callers pass only the module. Each
      // GetOrCreate step below adds its level when it is absent.
      assembly.GetAppDomain(out var appDomain).AssertSucceeded("GetAppDomain");
      return GetOrCreateAppDomainInfo(appDomain).GetOrCreateAssemblyInfo(assembly).GetOrCreateModuleInfo(module);
    }

    [CanBeNull]
    public CorModuleInfo TryGetModuleInfo([NotNull] ICorDebugModule module) =>
      GetAllModules().FirstOrDefault(x => Equals(x.Module, module));

    public bool RemoveModuleInfo([NotNull] ICorDebugModule module) =>
      GetAllAppDomains().SelectMany(x => x.GetAllAssemblies()).Any(x => x.RemoveModuleInfo(module));

    [NotNull]
    public IEnumerable<CorModuleInfo> GetAllModules() =>
      GetAllAppDomains().SelectMany(x => x.GetAllAssemblies()).SelectMany(x => x.GetAllModules()).ToList();

    IEnumerable<IModuleInfo> IAppDomainsManager.GetAllModules() => GetAllModules();

    /// <summary>
    /// Linear search by Id that returns null when nothing matches. A domain whose ID could not be
    /// read has Id 0.
    /// </summary>
    public IAppDomainInfo GetAppDomainInfoById(ulong appDomainId) => GetAllAppDomains().FirstOrDefault(x => x.Id == appDomainId);

    /// <summary>
    /// Pairs each module with its document for the symbol URL and keeps only the modules that have
    /// one. The order is domain, then assembly, then module.
    /// </summary>
    public IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<ICorDebugModule>>> GetSymbolDocumentsWithModules(ISymbolUrl symbolUrl) =>
      GetAllModules().Select(x => Tuple.Create(x.GetDocument(symbolUrl), (IModuleInfo<ICorDebugModule>)x)).Where(x => x.Item1 != null);

    public IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<ICorDebugModule>>> GetSymbolDocumentsWithModules(IUserDebugPath userPath) =>
      GetAllModules().Select(x => Tuple.Create(x.GetDocument(userPath), (IModuleInfo<ICorDebugModule>)x)).Where(x => x.Item1 != null);

    IEnumerable<IAppDomainInfo<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>> IAppDomainsManager<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>.GetAllAppDomains() =>
      GetAllAppDomains();

    IAppDomainInfo<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule> IAppDomainsManager<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>.TryGetAppDomainInfo(ICorDebugAppDomain appDomain) =>
      TryGetAppDomainInfo(appDomain);
  }
}
