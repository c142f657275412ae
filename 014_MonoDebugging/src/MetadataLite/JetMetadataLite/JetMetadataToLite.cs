/*
 * Extension methods that wrap reader objects in the lite classes, plus a lookup of core library
 * types used by the type wrapper.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  /// <summary>Turns what the metadata reader reads into the lite views the debugger works with.</summary>
  public static class JetMetadataToLite
  {
    [NotNull]
    public static IMetadataTypeLite ToLite([NotNull] this IMetadataType type) => new JetMetadataTypeLite(type);

    /// <summary>
    /// A type definition is taken as its class type before wrapping, so the wrapper sees it in its
    /// definition form.
    /// </summary>
    [NotNull]
    public static IMetadataTypeLite ToLite([NotNull] this IMetadataTypeInfo typeInfo) => new JetMetadataTypeLite(typeInfo.ToClassType());

    /// <summary>The method as a member of the given owner type, or of its own generic definition.</summary>
    [NotNull]
    public static IMetadataMethodLite ToLite([NotNull] this IMetadataMethod method, [CanBeNull] IMetadataClassType ownerType = null) =>
      new JetMetadataMethodLite(method, new JetMetadataTypeLite(ownerType ?? method.DeclaringType.ToClassType()));

    [NotNull]
    [CanBeNull]
    public static JetMetadataMethodLite AsJetMetadataLite([CanBeNull] this IMetadataMethodLite method) => method as JetMetadataMethodLite;

    public static IMetadataCustomAttributeLite ToLite([NotNull] this IMetadataCustomAttribute attribute) => new JetMetadataCustomAttributeLite(attribute);

    /// <summary>
    /// Unwraps arrays, pointers and by-refs until it reaches a type with a definition, for example
    /// int[][] down to int. It then asks that type's assembly loader for the core library type with
    /// the given name. It gives null when no definition is reached, as for an array of a generic
    /// parameter, or when the lookup finds nothing.
    /// </summary>
    [CanBeNull]
    internal static IMetadataTypeLite CorLibType([NotNull] JetMetadataTypeLite anyType, [NotNull] string fullName)
    {
      var inner = anyType;
      while (inner.TypeInfo == null && inner.ElementType is JetMetadataTypeLite element) inner = element;
      var assembly = inner.TypeInfo?.Assembly;
      var type = assembly?.Loader.CorLib.GetTypeFromQualifiedName(fullName, true);
      return type == null ? null : new JetMetadataTypeLite(type);
    }
  }
}
