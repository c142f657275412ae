using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;

namespace Mono.Debugging.Tools
{
  /// <summary>Reads the types and methods of one metadata model (the metadata reader's, a runtime's own).</summary>
  public interface IMetadataTools<TMetaType, TMetaMethod>
  {
    [NotNull] IEqualityComparer<TMetaType> TypeComparer { get; }

    /// <summary>The type's methods that match the binding flags; all of them for the default flags.</summary>
    [NotNull] TMetaMethod[] GetMethods([NotNull] TMetaType type, BindingFlags flags = BindingFlags.Default);

    [NotNull] TMetaMethod[] GetMethods([NotNull] TMetaType type, [NotNull] string name, bool caseSensitive = true, BindingFlags flags = BindingFlags.Default);

    [NotNull] TMetaType GetDeclaringType([NotNull] TMetaMethod method);

    /// <summary>The type a nested type is declared in; null for a type that is not nested.</summary>
    [CanBeNull] TMetaType GetDeclaringType([NotNull] TMetaType type);

    [NotNull] TMetaType[] GetNestedTypes([NotNull] TMetaType type);

    [NotNull] string GetFullyQualifiedName([NotNull] TMetaType type);

    [NotNull] string GetShortName([NotNull] TMetaType type);

    bool IsStatic([NotNull] TMetaMethod method);

    /// <summary>Whether the type of the name can be found from the method's module.</summary>
    bool TypeIsAvailable([NotNull] string typeName, [NotNull] TMetaMethod metaMethod);

    [NotNull] TMetaType GetReturnType([NotNull] TMetaMethod method);

    [CanBeNull] TMetaType GetBaseType([NotNull] TMetaType type);
  }
}
