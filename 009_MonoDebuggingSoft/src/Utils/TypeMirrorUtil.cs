using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;

namespace Mono.Debugging.Soft.Utils
{
  /// <summary>Finds the types and methods of the virtual machine that break events and evaluation name.</summary>
  public static class TypeMirrorUtil
  {
    /// <summary>
    /// The types with the full name: those the runtime has reported loaded and (asking the runtime,
    /// which knows every type it has loaded) the others; with processTypes, the ones found join
    /// their modules' loaded types.
    /// </summary>
    [NotNull]
    public static IEnumerable<TypeMirror> ForceGetTypesForName([NotNull] this SoftDebuggerAppDomainsManager manager, [NotNull] string fullName,
      bool ignoreCase, bool processTypes)
    {
      var types = manager.GetTypesForName(fullName).ToList();
      var vm = manager.GetAllAppDomains().FirstOrDefault()?.AppDomain.VirtualMachine;
      if (vm != null && vm.Version.AtLeast(2, 9))
      {
        var loaded = vm.GetTypes(fullName, ignoreCase);
        if (processTypes)
          manager.ProcessTypes(loaded);
        types.AddRange(loaded.Where(x => types.All(y => y.Id != x.Id)));
      }
      return types;
    }

    [NotNull]
    public static IEnumerable<TypeMirror> ForceGetTypesForNameAndMvid([NotNull] this SoftDebuggerAppDomainsManager manager, [NotNull] string fullName,
      Guid mvid, bool ignoreCase, bool processTypes) =>
      manager.ForceGetTypesForName(fullName, ignoreCase, processTypes).Where(x => x.Module.ModuleVersionId == mvid);

    /// <summary>
    /// The types whose code is in the symbols' document: those reported loaded, and with force
    /// (asking the runtime) the others.
    /// </summary>
    [NotNull]
    public static IEnumerable<TypeMirror> GetTypes([NotNull] this SoftDebuggerAppDomainsManager manager, [NotNull] ISymbolUrl url, bool force)
    {
      var types = manager.GetAllModules()
        .SelectMany(x => x.GetAllTypes())
        .Where(x => x.GetSourceFiles(true).Any(file => string.Equals(file, url.OriginUrl, StringComparison.OrdinalIgnoreCase)))
        .ToList();
      var vm = manager.GetAllAppDomains().FirstOrDefault()?.AppDomain.VirtualMachine;
      if (force && vm != null && vm.Version.AtLeast(2, 7))
      {
        var loaded = vm.GetTypesForSourceFile(url.OriginUrl, false);
        manager.ProcessTypes(loaded);
        types.AddRange(loaded.Where(x => types.All(y => y.Id != x.Id)));
      }
      return types;
    }

    /// <summary>The loaded methods that the symbols' method is (one per loaded type that has it).</summary>
    [NotNull]
    public static IEnumerable<MethodMirror> GetMethods([NotNull] this SoftDebuggerAppDomainsManager manager, [NotNull] IManagedSymbolMethod method,
      bool force, [NotNull] ILogger logger)
    {
      var document = method.Documents.FirstOrDefault();
      if (document == null)
        return EmptyList<MethodMirror>.Instance;
      var methods = manager.GetTypes(document.Url, force).SelectMany(x => x.GetAllMethods(method.Token, false)).ToList();
      logger.Trace($"Loaded methods for {method}: {methods.Count}");
      return methods;
    }

    /// <summary>The methods of the type (and, with nestedTypes, of its nested types) with the metadata token.</summary>
    [NotNull]
    public static IEnumerable<MethodMirror> GetAllMethods([NotNull] this TypeMirror type, uint token, bool nestedTypes)
    {
      var types = nestedTypes ? new[] { type }.Concat(type.GetNestedTypes()) : new[] { type };
      return types.SelectMany(x => x.GetMethods()).Where(x => (uint)x.MetadataToken == token).ToList();
    }

    /// <summary>The type's generic arguments; none for a type that is not generic, or on a runtime too old to tell.</summary>
    [NotNull]
    public static IReadOnlyList<TypeMirror> GetGenericArgumentsSafe([NotNull] this TypeMirror type) =>
      type.VirtualMachine.Version.AtLeast(2, 15) && type.IsGenericType ? type.GetGenericArguments() : Array.Empty<TypeMirror>();

    /// <summary>The generic definition of a constructed type; the type itself when it is none.</summary>
    [NotNull]
    public static TypeMirror TryGetGenericTypeDefinition([NotNull] this TypeMirror type) =>
      type.IsGenericType && !type.IsGenericTypeDefinition ? type.GetGenericTypeDefinition() : type;

    /// <summary>The generic definition of the generic type, which breakpoints bind in once for all its instances; null for another type.</summary>
    [CanBeNull]
    public static TypeMirror GetOpenType([NotNull] this TypeMirror type, [NotNull] SoftDebuggerAppDomainsManager manager) =>
      type.IsGenericType ? type.TryGetGenericTypeDefinition() : null;
  }
}
