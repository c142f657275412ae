using System;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Parsing.Helpers;

/// <summary>
/// Provides extension methods for resolving XAML type references and resource keys into actual .NET objects,
/// supporting both type names and static member access patterns.
/// </summary>
internal static class XamlResolutionExtensions
{
  /// <summary>
  /// Attempts to resolve the type referenced by a <see cref="XamlTypeRef"/> to a .NET Type.
  /// Returns null if the type cannot be resolved.
  /// </summary>
  /// <param name="typeRef">The type reference to resolve.</param>
  [CanBeNull]
  public static Type? TryResolve(this XamlTypeRef typeRef)
  {
    // The namespace is passed on as its string form converted to an XNamespace.
    return XamlTypeResolver.TryResolve(typeRef.Name, (XNamespace)typeRef.Namespace.ToString());
  }

  /// <summary>
  /// Resolves the type referenced by a <see cref="XamlTypeRef"/> to a .NET Type.
  /// Throws an exception if the type cannot be resolved.
  /// </summary>
  /// <param name="typeRef">The type reference to resolve.</param>
  /// <returns>The resolved .NET Type.</returns>
  /// <exception cref="InvalidOperationException">Thrown if the type cannot be resolved.</exception>
  public static Type Resolve(this XamlTypeRef typeRef)
  {
    // Callers that need a type use this so a failure reports both namespace and name.
    return typeRef.TryResolve()
           ?? throw new InvalidOperationException($"Cannot resolve type {typeRef.Namespace}:{typeRef.Name}");
  }

  /// <summary>
  /// Attempts to resolve a <see cref="XamlResourceKey"/> to its corresponding value (such as a Type or static member value).
  /// Returns null if the key cannot be resolved.
  /// </summary>
  /// <param name="key">The resource key to resolve.</param>
  /// <returns>
  /// The resolved value associated with the <paramref name="key"/>, or <c>null</c> if it cannot be determined.
  /// </returns>
  [CanBeNull]
  public static object? TryResolve(this XamlResourceKey key)
  {
    // A simple key resolves to its own string; type and static keys yield null when the type
    // cannot be found, and static keys also when the member lookup returns null.
    return key switch
           {
             SimpleKey sk => sk.Key,

             TypeKey ti => XamlTypeResolver.TryResolve(ti.TypeName, ti.Namespace),

             StaticMemberKey sm => XamlTypeResolver.TryResolve(sm.TypeName, sm.Namespace)
                                ?.GetStaticMemberValue(sm.MemberName),

             null => throw new ArgumentNullException(nameof(key)),
             _    => throw new ArgumentOutOfRangeException(nameof(key), key.GetType().Name, "Unknown resource key type"),
           };
  }
}
