/*
 * Extension methods that reach per-assembly and per-module records in the debugger's app-domain
 * bookkeeping without walking the hierarchy by hand. Each helper finds the owner from the mirror
 * itself (assembly.Domain, module.Assembly) and then descends one level at a time: manager to
 * app-domain info to assembly info to module info. The GetOrCreate variants create any missing
 * level on the way down. The TryGet and Remove variants stop at the first missing level and yield
 * null or false. The enumeration helpers flatten domains into assemblies and assemblies into
 * modules.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.Utils
{
  public static class SoftDebuggerAppDomainsInfoUtil
  {
    [NotNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerAssemblyInfo GetOrCreateAssemblyInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] AssemblyMirror assembly
    ) =>
      manager
        .GetOrCreateAppDomainInfo(assembly.Domain)
        .GetOrCreateAssemblyInfo(assembly);

    /// <summary>
    /// Goes through the manager-level GetOrCreateAssemblyInfo above, so a module whose domain and
    /// assembly were never seen gets all three records created in one call.
    /// </summary>
    [NotNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo GetOrCreateModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] ModuleMirror module
    ) =>
      manager
        .GetOrCreateAssemblyInfo(module.Assembly)
        .GetOrCreateModuleInfo(module);

    [NotNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo GetOrCreateModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainInfo appDomainInfo,
      [NotNull] ModuleMirror module
    ) =>
      appDomainInfo
        .GetOrCreateAssemblyInfo(module.Assembly)
        .GetOrCreateModuleInfo(module);


    /// <summary>
    /// Returns null as soon as the domain has no record and never creates entries, so looking up an
    /// unknown assembly leaves the manager unchanged.
    /// </summary>
    [CanBeNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerAssemblyInfo TryGetAssemblyInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] AssemblyMirror assembly
    ) =>
      manager
        .TryGetAppDomainInfo(assembly.Domain)
        ?.TryGetAssemblyInfo(assembly);

    [CanBeNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo TryGetModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] ModuleMirror module
    ) =>
      manager
        .TryGetAssemblyInfo(module.Assembly)
        ?.TryGetModuleInfo(module);

    [CanBeNull]
    public static SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo TryGetModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainInfo appDomainInfo,
      [NotNull] ModuleMirror module
    ) =>
      appDomainInfo
        .TryGetAssemblyInfo(module.Assembly)
        ?.TryGetModuleInfo(module);
    

    /// <summary>
    /// Comparing with true turns a null from a missing domain into false, so false covers both an
    /// unknown domain and whatever false the domain's own RemoveAssemblyInfo returns; the domain
    /// record itself is not removed.
    /// </summary>
    public static bool RemoveAssemblyInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] AssemblyMirror assembly
    ) =>
      manager
        .TryGetAppDomainInfo(assembly.Domain)
        ?.RemoveAssemblyInfo(assembly) == true;

    /// <summary>
    /// Looks the assembly up without creating it, so removing a module of an unseen assembly
    /// returns false instead of building empty records.
    /// </summary>
    public static bool RemoveModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] ModuleMirror module
    ) =>
      manager
        .TryGetAssemblyInfo(module.Assembly)
        ?.RemoveModuleInfo(module) == true;

    public static bool RemoveModuleInfo
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainInfo appDomainInfo,
      [NotNull] ModuleMirror module
    ) =>
      appDomainInfo
        .TryGetAssemblyInfo(module.Assembly)
        ?.RemoveModuleInfo(module) == true;


    /// <summary>
    /// Creates the domain, assembly and module records for the type's module if they are missing,
    /// then hands the type to that module's record, so processing a type also registers its
    /// containers.
    /// </summary>
    public static void ProcessType
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] TypeMirror type
    ) =>
      manager
        .GetOrCreateModuleInfo(type.Module)
        .ProcessType(type);

    public static void ProcessTypes
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager,
      [NotNull] IEnumerable<TypeMirror> types
    )
    {
      // Types are handled in enumeration order; an exception from one type ends the loop with the
      // earlier types already processed.
      foreach (var type in types)
        manager.ProcessType(type);
    }
    

    /// <summary>
    /// The LINQ chain is deferred, so it reflects the manager's contents at the time it is
    /// enumerated, not at the time of the call.
    /// </summary>
    [NotNull]
    public static IEnumerable<SoftDebuggerAppDomainsInfo.SoftDebuggerAssemblyInfo> GetAllAssemblies
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager
    ) =>
      manager
        .GetAllAppDomains()
        .SelectMany(x => x.GetAllAssemblies());

    /// <summary>
    /// Built on GetAllAssemblies, so it is deferred in the same way.
    /// </summary>
    [NotNull]
    public static IEnumerable<SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo> GetAllModules
    (
      [NotNull] this SoftDebuggerAppDomainsInfo.SoftDebuggerAppDomainsManager manager
    ) =>
      manager
        .GetAllAssemblies()
        .SelectMany(x => x.GetAllModules());
  }
}
