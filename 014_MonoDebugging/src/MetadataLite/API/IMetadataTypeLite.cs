using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>
  /// A light view of a debuggee type, independent of how a runtime reads its metadata. Arrays,
  /// pointers and by-refs are types of their own, with <see cref="ElementType"/> naming what they
  /// hold.
  /// </summary>
  public interface IMetadataTypeLite : IMetadataEntityLite, IEquatable<IMetadataTypeLite>
  {
    /// <summary>Namespace-qualified name, nested types joined with "+", generic arity kept.</summary>
    [NotNull] string FullName { get; }

    /// <summary>The name without namespace and declaring types, generic arity kept.</summary>
    [NotNull] string ShortName { get; }

    [NotNull] string Namespace { get; }

    [CanBeNull] IMetadataAssemblyLite Assembly { get; }

    [CanBeNull] IMetadataTypeLite DeclaringType { get; }

    /// <summary>Arguments of a constructed type, or the parameters of a generic definition.</summary>
    [NotNull] IMetadataTypeLite[] GenericArguments { get; }

    int GenericParameterCount { get; }
    bool IsGenericType { get; }
    bool IsConstructedGenericType { get; }
    bool IsGenericParameter { get; }
    bool IsCorLibType { get; }
    bool IsValueType { get; }

    /// <summary>An enum type: one whose base type is System.Enum.</summary>
    bool IsEnum { get; }
    bool IsInterface { get; }
    bool IsArray { get; }
    bool IsPointer { get; }
    bool IsByRef { get; }

    /// <summary>Rank of an array type, 0 for every other type.</summary>
    int ArrayRank { get; }

    /// <summary>What an array, pointer or by-ref refers to; null for every other type.</summary>
    [CanBeNull] IMetadataTypeLite ElementType { get; }

    [CanBeNull] IMetadataTypeLite GetBaseType();

    [NotNull] IMetadataTypeLite[] GetInterfaces();

    [NotNull] IMetadataTypeLite GetGenericTypeDefinition();

    [NotNull] IMetadataTypeLite MakeGenericType([NotNull] IMetadataTypeLite[] arguments);

    [NotNull] IEnumerable<IMetadataMethodLite> GetMethods();

    [NotNull] IEnumerable<IMetadataFieldLite> GetFields();

    [NotNull] IEnumerable<IMetadataPropertyLite> GetProperties();

    bool HasCustomAttribute([NotNull] string attributeFullName);

    /// <summary>The custom attributes put on the type itself.</summary>
    [NotNull] IMetadataCustomAttributeLite[] CustomAttributes { get; }
  }
}
