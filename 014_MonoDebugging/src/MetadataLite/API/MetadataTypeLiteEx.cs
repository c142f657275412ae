using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.MetadataLite.API
{
  public static class MetadataTypeLiteEx
  {
    /// <summary>Compares the full name of the type's generic definition, e.g. "System.Nullable`1".</summary>
    public static bool Is([NotNull] this IMetadataTypeLite type, [NotNull] string fullName) =>
      type.FullName == fullName || type.IsGenericType && type.GetGenericTypeDefinition().FullName == fullName;

    public static bool IsNullable([NotNull] this IMetadataTypeLite type) =>
      type.IsConstructedGenericType && type.IsCorLibType && type.Is("System.Nullable`1");

    /// <summary>The first method of the type (then of its base types, when asked to) that matches; null when none does.</summary>
    [CanBeNull]
    public static IMetadataMethodLite LookupMethod([NotNull] this IMetadataTypeLite type, [NotNull] Func<IMetadataMethodLite, bool> predicate, bool searchBaseTypes)
    {
      for (var current = type; current != null; current = searchBaseTypes ? current.GetBaseType() : null)
      {
        var method = current.GetMethods().FirstOrDefault(predicate);
        if (method != null)
          return method;
      }

      return null;
    }

    /// <summary>The members of an enum type in metadata order: each name with its value (of the enum's underlying type).</summary>
    [NotNull]
    public static IReadOnlyList<(string, object)> GetEnumElements([NotNull] this IMetadataTypeLite type) =>
      type.GetFields().Where(field => field.IsStatic && field.IsLiteral).Select(field => (field.Name, field.ConstantValue)).ToList();

    /// <summary>The type's constructor whose parameters are of exactly the types given; null when it has none.</summary>
    [CanBeNull]
    public static IMetadataMethodLite GetCtor([NotNull] this IMetadataTypeLite type, [NotNull] IMetadataTypeLite[] parameterTypes) =>
      type.GetMethods().FirstOrDefault(method => method.IsConstructor && !method.IsStatic && method.Parameters.Length == parameterTypes.Length &&
                                                 method.Parameters.Select(x => x.Type).SequenceEqual(parameterTypes));

    public static bool IsString([NotNull] this IMetadataTypeLite type) => type.FullName == "System.String";

    public static bool IsGeneratedType([NotNull] this IMetadataTypeLite type) =>
      DotNetCompilerNamingUtil.IsGeneratedTypeName(type.ShortName);

    /// <summary>Base types from the nearest up, then every interface, each type once.</summary>
    [NotNull]
    public static IEnumerable<IMetadataTypeLite> GetBaseTypesAndInterfacesRecursively([NotNull] this IMetadataTypeLite type)
    {
      var seen = new HashSet<string>();
      var interfaces = new List<IMetadataTypeLite>();
      for (var current = type; current != null; current = current.GetBaseType())
      {
        if (current != type && seen.Add(current.FullName + current.GenericArguments.Length)) yield return current;
        interfaces.AddRange(current.GetInterfaces());
      }

      for (var i = 0; i < interfaces.Count; i++)
      {
        var anInterface = interfaces[i];
        if (!seen.Add(anInterface.FullName + "<" + string.Join(",", anInterface.GenericArguments.Select(x => x.FullName)) + ">")) continue;
        yield return anInterface;
        interfaces.AddRange(anInterface.GetInterfaces());
      }
    }

    [NotNull]
    public static IEnumerable<IMetadataTypeLite> GetBaseTypesAndInterfacesRecursivelyAndSelf([NotNull] this IMetadataTypeLite type) =>
      new[] { type }.Concat(type.GetBaseTypesAndInterfacesRecursively());

    /// <summary>True when the type is the named type or derives from it or implements it.</summary>
    public static bool IsInstanceOfType([CanBeNull] this IMetadataTypeLite type, [NotNull] string fullName) =>
      type != null && type.GetBaseTypesAndInterfacesRecursivelyAndSelf().Any(x => x.Is(fullName));
  }
}
