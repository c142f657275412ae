/*
 * Tracks the assemblies loaded into one app domain, one SoftDebuggerAssemblyInfo per assembly id,
 * through the ObjectInfoHolder base; each assembly entry in turn holds its modules. The module
 * views flatten that two-level tree on every read, so they reflect what is registered at that
 * moment.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugger.Soft;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo
{
  /// <summary>An app domain of the virtual machine with the assemblies loaded into it.</summary>
  public class SoftDebuggerAppDomainInfo : ObjectInfoHolder<long, AssemblyMirror, SoftDebuggerAssemblyInfo>,
    IAppDomainInfo<AppDomainMirror, AssemblyMirror, ModuleMirror>
  {
    public SoftDebuggerAppDomainInfo(Lifetime lifetime, [NotNull] AppDomainMirror appDomain) : base(lifetime)
    {
      AppDomain = appDomain;
      Lifetime = lifetime;
    }

    public AppDomainMirror AppDomain { get; }

    /// <summary>Ends when the domain's entry is removed or the session ends.</summary>
    public Lifetime Lifetime { get; }

    /// <summary>
    /// The mirror's long id is exposed as ulong; GetAppDomainInfoById in the manager compares
    /// against this value.
    /// </summary>
    public ulong Id => (ulong)AppDomain.Id;

    public IEnumerable<IModuleInfo> Modules => GetAllAssemblies().SelectMany(x => x.GetAllModules());

    /// <summary>
    /// The first module flagged IsCorLib across all assemblies, or null when no such module has
    /// been registered in this domain yet.
    /// </summary>
    public IModuleInfo<ModuleMirror> CorLib => GetAllAssemblies().SelectMany(x => x.GetAllModules()).FirstOrDefault(x => x.IsCorLib);

    /// <summary>
    /// Keyed by assembly id, so distinct mirror objects with the same id share one key in the
    /// holder.
    /// </summary>
    protected override long GetKey(AssemblyMirror obj) => obj.Id;

    protected override SoftDebuggerAssemblyInfo CreateObjectInfo(Lifetime lifetime, AssemblyMirror obj) => new(lifetime, obj);

    [NotNull]
    public SoftDebuggerAssemblyInfo GetOrCreateAssemblyInfo([NotNull] AssemblyMirror assembly) => GetOrCreateObjectInfo(assembly);

    [CanBeNull]
    public SoftDebuggerAssemblyInfo TryGetAssemblyInfo([NotNull] AssemblyMirror assembly) => TryGetObjectInfo(assembly);

    public bool RemoveAssemblyInfo([NotNull] AssemblyMirror assembly) => RemoveObjectInfo(assembly);

    [NotNull]
    public IEnumerable<SoftDebuggerAssemblyInfo> GetAllAssemblies() => GetAllObjectsInfo();

    IEnumerable<IAssemblyInfo<AssemblyMirror, ModuleMirror>> IAppDomainInfo<AppDomainMirror, AssemblyMirror, ModuleMirror>.GetAllAssemblies() => GetAllAssemblies();
  }
}
