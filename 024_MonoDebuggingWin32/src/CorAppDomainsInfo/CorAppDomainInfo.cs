/*
 * Keeps the assembly infos of one app domain through the ObjectInfoHolder base, keyed by the
 * ICorDebugAssembly itself, and hands each new assembly info the same MetadataLoader it received.
 * The module lists are flattened from the assemblies on every call, so they always follow the
 * current set of assemblies. The domain is known to the runtime by its Id.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Win32.CorAppDomainsInfo
{
  /// <summary>An app domain of the debuggee with the assemblies loaded into it.</summary>
  public class CorAppDomainInfo : ObjectInfoHolder<ICorDebugAssembly, ICorDebugAssembly, CorAssemblyInfo>,
    IAppDomainInfo<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>
  {
    /// <summary>
    /// Received from the manager and passed unchanged to every assembly info made here.
    /// </summary>
    private readonly MetadataLoader myMetadataLoader;

    public CorAppDomainInfo(Lifetime lifetime, [NotNull] ICorDebugAppDomain appDomain, [NotNull] MetadataLoader metadataLoader) : base(lifetime)
    {
      AppDomain = appDomain;
      Lifetime = lifetime;
      myMetadataLoader = metadataLoader;
    }

    public ICorDebugAppDomain AppDomain { get; }

    /// <summary>Ends when the domain's entry is removed or the session ends.</summary>
    public Lifetime Lifetime { get; }

    /// <summary>
    /// GetID returns an HRESULT. A negative one (failure) gives an Id of 0 instead of an exception.
    /// </summary>
    public ulong Id => AppDomain.GetID(out var id) >= 0 ? id : 0;

    public IEnumerable<IModuleInfo> Modules => GetAllAssemblies().SelectMany(x => x.GetAllModules());

    /// <summary>The modules of the domain's assemblies.</summary>
    [NotNull]
    public IEnumerable<CorModuleInfo> GetAllModules() => GetAllAssemblies().SelectMany(x => x.GetAllModules());

    /// <summary>
    /// Returns the first module flagged IsCorLib across all assemblies. It is null until the core
    /// library's module has been registered.
    /// </summary>
    public IModuleInfo<ICorDebugModule> CorLib => GetAllAssemblies().SelectMany(x => x.GetAllModules()).FirstOrDefault(x => x.IsCorLib);

    /// <summary>
    /// The assembly object is its own key, so the equality of these objects decides whether two
    /// calls refer to the same entry.
    /// </summary>
    protected override ICorDebugAssembly GetKey(ICorDebugAssembly obj) => obj;

    protected override CorAssemblyInfo CreateObjectInfo(Lifetime lifetime, ICorDebugAssembly obj) => new(lifetime, obj, myMetadataLoader);

    [NotNull]
    public CorAssemblyInfo GetOrCreateAssemblyInfo([NotNull] ICorDebugAssembly assembly) => GetOrCreateObjectInfo(assembly);

    [CanBeNull]
    public CorAssemblyInfo TryGetAssemblyInfo([NotNull] ICorDebugAssembly assembly) => TryGetObjectInfo(assembly);

    public bool RemoveAssemblyInfo([NotNull] ICorDebugAssembly assembly) => RemoveObjectInfo(assembly);

    [NotNull]
    public IEnumerable<CorAssemblyInfo> GetAllAssemblies() => GetAllObjectsInfo();

    /// <summary>
    /// Exposes the typed list through the generic interface without copying it.
    /// </summary>
    IEnumerable<IAssemblyInfo<ICorDebugAssembly, ICorDebugModule>> IAppDomainInfo<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule>.GetAllAssemblies() => GetAllAssemblies();
  }
}
