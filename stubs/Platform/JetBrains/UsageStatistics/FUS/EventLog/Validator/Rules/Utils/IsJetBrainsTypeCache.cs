// Stand-in for the vendor platform's IsJetBrainsTypeCache: whether a type is of the product's own assemblies.
using System;
using System.Collections.Concurrent;

namespace JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules.Utils
{
  public static class IsJetBrainsTypeCache
  {
    private static readonly ConcurrentDictionary<Type, bool> ourCache = new ConcurrentDictionary<Type, bool>();

    public static bool IsTypeFromJetBrainsAssembly(Type type) =>
      ourCache.GetOrAdd(type, t => t.Assembly.GetName().Name?.StartsWith("JetBrains.", StringComparison.Ordinal) == true);
  }
}
