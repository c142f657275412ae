/*
 * Holds the registry of app domains, each holding assemblies, each holding modules, all in the
 * ObjectInfoHolder shape and keyed by mirror id. The queries walk that tree on every call,
 * flattening domains into assemblies into modules, so they see only what has been registered so
 * far. Symbol document lookups ask every module and keep the ones that know the document, paired
 * with that module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo
{
  /// <summary>
  /// The app domains of the virtual machine, each with the assemblies and modules loaded into it,
  /// as the runtime's events report them. Entries are keyed by the mirrors' ids.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftDebuggerAppDomainsManager : ObjectInfoHolder<long, AppDomainMirror, SoftDebuggerAppDomainInfo>,
    IAppDomainsManager<AppDomainMirror, AssemblyMirror, ModuleMirror>
  {
    public SoftDebuggerAppDomainsManager(Lifetime lifetime) : base(lifetime)
    {
    }

    protected override long GetKey(AppDomainMirror obj) => obj.Id;

    protected override SoftDebuggerAppDomainInfo CreateObjectInfo(Lifetime lifetime, AppDomainMirror obj) => new(lifetime, obj);

    [NotNull]
    public SoftDebuggerAppDomainInfo GetOrCreateAppDomainInfo([NotNull] AppDomainMirror appDomain) => GetOrCreateObjectInfo(appDomain);

    [CanBeNull]
    public SoftDebuggerAppDomainInfo TryGetAppDomainInfo([NotNull] AppDomainMirror appDomain) => TryGetObjectInfo(appDomain);

    public bool RemoveAppDomainInfo([NotNull] AppDomainMirror appDomain) => RemoveObjectInfo(appDomain);

    [NotNull]
    public IEnumerable<SoftDebuggerAppDomainInfo> GetAllAppDomains() => GetAllObjectsInfo();

    /// <summary>
    /// Linear search over the domains by their ulong Id; null when no domain with that id is
    /// registered.
    /// </summary>
    public IAppDomainInfo GetAppDomainInfoById(ulong appDomainId) => GetAllAppDomains().FirstOrDefault(x => x.Id == appDomainId);

    /// <summary>The types loaded so far under the full name, in every module.</summary>
    [NotNull]
    public IEnumerable<TypeMirror> GetTypesForName([NotNull] string fullName) =>
      GetAllAppDomains().SelectMany(x => x.GetAllAssemblies()).SelectMany(x => x.GetAllModules()).SelectMany(x => x.GetTypes(fullName));

    /// <summary>
    /// Each module is asked for the document and modules answering null are dropped, so the result
    /// may be empty or list several modules that know the same document.
    /// </summary>
    public IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>>> GetSymbolDocumentsWithModules(ISymbolUrl symbolUrl) =>
      GetModules().Select(x => Tuple.Create(x.GetDocument(symbolUrl), (IModuleInfo<ModuleMirror>)x)).Where(x => x.Item1 != null);

    /// <summary>
    /// Same as the symbol-URL lookup, matched by the user's debug path instead.
    /// </summary>
    public IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>>> GetSymbolDocumentsWithModules(IUserDebugPath userPath) =>
      GetModules().Select(x => Tuple.Create(x.GetDocument(userPath), (IModuleInfo<ModuleMirror>)x)).Where(x => x.Item1 != null);

    IEnumerable<IModuleInfo> IAppDomainsManager.GetAllModules() => GetModules();

    /// <summary>
    /// LINQ defers this, so a sequence enumerated later reflects registrations made in the
    /// meantime.
    /// </summary>
    private IEnumerable<SoftDebuggerModuleInfo> GetModules() =>
      GetAllAppDomains().SelectMany(x => x.GetAllAssemblies()).SelectMany(x => x.GetAllModules());

    IEnumerable<IAppDomainInfo<AppDomainMirror, AssemblyMirror, ModuleMirror>> IAppDomainsManager<AppDomainMirror, AssemblyMirror, ModuleMirror>.GetAllAppDomains() =>
      GetAllAppDomains();

    IAppDomainInfo<AppDomainMirror, AssemblyMirror, ModuleMirror> IAppDomainsManager<AppDomainMirror, AssemblyMirror, ModuleMirror>.TryGetAppDomainInfo(AppDomainMirror appDomain) =>
      TryGetAppDomainInfo(appDomain);
  }
}
