/*
 * Looks up loaded modules by assembly full name or by file path. Calculate builds both maps in one
 * pass over every module the session's app-domain manager reports. The result is held in a
 * timestamped value created by the session, so every lookup reads whichever snapshot that value
 * currently holds. Name lookups ignore case, while path lookups use the default comparer of the
 * path type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Utils;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Win32.CallStacks.Async
{
  [DebuggerSessionComponent]
  public class ModuleByNameProvider<TModule>
  {
    private readonly IDebuggerSessionInternal myDebuggerSession;
    private readonly TimestampedValue<CachedModulesLookup> myNameToModulesMap;

    public ModuleByNameProvider([NotNull] IDebuggerSessionInternal debuggerSession)
    {
      myDebuggerSession = debuggerSession;
      myNameToModulesMap = debuggerSession.CreateTimestampedValue(Calculate);
    }

    [NotNull]

    public ICollection<IModuleInfo<TModule>> GetByName(string assemblyFullName)
    {
      // Returns a collection because several modules can share one full name.
      return myNameToModulesMap.Value.ByName[assemblyFullName];
    }

    [NotNull]
    public ICollection<IModuleInfo<TModule>> GetByLocation(FileSystemPath assemblyPath)
    {
      return myNameToModulesMap.Value.ByLocation[assemblyPath];
    }

    private CachedModulesLookup Calculate()
    {
      // Names that differ only in letter case go into the same list.
      var byName = new OneToListMap<string, IModuleInfo<TModule>>(StringComparer.OrdinalIgnoreCase);
      var byLocation = new OneToListMap<FileSystemPath, IModuleInfo<TModule>>();

      // Cast throws if any reported module is not an IModuleInfo of TModule.
      foreach (var module in myDebuggerSession.AppDomainsManager.GetAllModules().Cast<IModuleInfo<TModule>>())
      {
        var fullName = module.GetFullName();
        // A module with a null or empty full name is left out of the name map but still indexed by
        // its location.
        if (!fullName.IsNullOrEmpty())
          byName.Add(fullName, module);

        byLocation.Add(module.AssemblyPath, module);
      }

      return new CachedModulesLookup(byName, byLocation);
    }

    /// <summary>
    /// Both maps travel in one value, so a recalculation replaces them together and they always
    /// come from the same module list.
    /// </summary>
    private readonly record struct CachedModulesLookup(
      OneToListMap<string, IModuleInfo<TModule>> ByName,
      OneToListMap<FileSystemPath, IModuleInfo<TModule>> ByLocation);
  }
}
