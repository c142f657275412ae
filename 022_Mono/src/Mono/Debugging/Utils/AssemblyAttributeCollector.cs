/*
 * Collects custom attributes of a given full type name from the assemblies behind a set of
 * modules, caching the results per attribute name. Each cache entry keeps the module ids it was
 * built from. A request with the same id set returns the cached list. Otherwise only modules not
 * in the entry are scanned, and their attributes are appended to a copy of the cached ones before
 * the entry is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Tools;

namespace Mono.Debugging.Utils
{
  [DebuggerSessionComponent]
  public class AssemblyAttributeCollector : IAssemblyAttributeCollector
  {
    private readonly IMetadataStorage myMetadataStorage;
    private readonly ILogger myLogger;

    /// <summary>
    /// Keyed by attribute full name; each entry pairs the scanned module ids with the attributes
    /// found in them.
    /// </summary>
    private readonly Dictionary<string, Value> myAttributes =
      new Dictionary<string, Value>();

    public AssemblyAttributeCollector(IMetadataStorage metadataStorage, ILogger logger)
    {
      myMetadataStorage = metadataStorage;
      myLogger = logger;
    }

    private IReadOnlyList<IMetadataCustomAttribute> CollectAttributes(string attributeFullName,
      IReadOnlyList<IModuleInfo> modules, Value? previousValue = null)
    {
      if (previousValue.HasValue)
      {
        // Modules already scanned for the cached entry are skipped: with a cached entry for {A, B}
        // and a request for [A, B, C], only C is scanned.
        modules = modules.Where(x => !previousValue.Value.Modules.Contains(x.Mvid)).ToList();
      }
      // Copies the cached attributes so the list stored in the cache is not modified.
      var attributes = previousValue.HasValue
        ? previousValue.Value.Attributes.ToList()
        : new List<IMetadataCustomAttribute>();

      foreach (var moduleInfo in modules)
      {
        var metadata = moduleInfo.Metadata;
        if (metadata == null)
        {
          myLogger.Warn($"Can't obtain metadata of {moduleInfo.Mvid} module");
          continue;
        }

        // Full assemblies expose assembly attributes directly; otherwise the assembly is loaded
        // from its location through the metadata loader.
        if (metadata.IsFullAssembly)
        {
          var byAssembly = metadata.MetadataAssembly.GetCustomAttributes(attributeFullName);
          attributes.AddRange(byAssembly);
        }
        else
        {
          var location = metadata.AssemblyLocation;
          if (location != null)
          {
            var assembly =
              myMetadataStorage.MetadataLoader.TryLoadFrom(location);
            if (assembly != null)
            {
              attributes.AddRange(assembly.GetCustomAttributes(attributeFullName));
              continue;
            }
          }

          // try to obtain from module - unlikely to succeed
          var byModule = moduleInfo.Metadata.MetadataAssembly.GetCustomAttributes(attributeFullName);
          if (byModule.Any())
          {
            attributes.AddRange(byModule);
            myLogger.Warn(
              "It's not expected that we can obtain attributes from already loaded assemblies here");
            continue;
          }

          // Reached when the location is missing, loading fails and the module yields no
          // attributes, so the module contributes nothing.
          myLogger.Warn(
            $"Can't process assembly attributes on {metadata.MetadataAssembly.AssemblyName?.FullName ?? moduleInfo.Mvid.ToString()} assembly");
        }
      }

      return attributes;
    }

    public IReadOnlyList<IMetadataCustomAttribute> GetAttributes(string attributeFullName,
      IReadOnlyList<IModuleInfo> moduleInfos)
    {
      var mvidList = moduleInfos.Select(x => x.Mvid).ToArray();
      var found = myAttributes.TryGetValue(attributeFullName, out var value);
      // SetEquals ignores order and duplicates, so a request for [B, A] hits an entry built from
      // [A, B].
      if (found &&
          value.Modules.ToHashSet().SetEquals(mvidList))
        return value.Attributes;

      var attributes = CollectAttributes(attributeFullName, moduleInfos, found ? value : default(Value?));
      // The entry is replaced with the requested ids, even when it was extended from an older
      // entry.
      myAttributes[attributeFullName] = new Value(mvidList, attributes);
      return attributes;
    }

    private readonly struct Value
    {
      public readonly IReadOnlyList<Guid> Modules;
      public readonly IReadOnlyList<IMetadataCustomAttribute> Attributes;

      public Value(IReadOnlyList<Guid> modules, IReadOnlyList<IMetadataCustomAttribute> attributes)
      {
        Modules = modules;
        Attributes = attributes;
      }
    }
  }
}
