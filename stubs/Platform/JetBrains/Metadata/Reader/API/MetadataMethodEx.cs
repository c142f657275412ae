// Stand-in for the vendor platform's metadata helpers on methods and types that the compiler makes.
namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataMethodEx
  {
    private const string CompilerGeneratedAttribute = "System.Runtime.CompilerServices.CompilerGeneratedAttribute";

    public static bool IsCompilerGenerated(this IMetadataEntity entity) => entity.HasCustomAttribute(CompilerGeneratedAttribute);

    /// <summary>Whether the entity has an attribute of one of the types.</summary>
    public static bool HasAttributeOfTypes(this IMetadataEntity entity, params System.Type[] attributeTypes) =>
      System.Linq.Enumerable.Any(attributeTypes, x => entity.HasCustomAttribute(x.FullName));

    /// <summary>The entry point the compiler makes of a file's top-level statements ("&lt;Main&gt;$").</summary>
    /// <summary>Whether the method is the getter of a property (its special get_ method).</summary>
    public static bool IsPropertyGetter(this IMetadataMethod method) => method.IsSpecialName && method.Name.StartsWith("get_");

    public static bool IsTopLevelEntryPoint(this IMetadataMethod method) => method.IsStatic && method.Name == "<Main>$";

    /// <summary>The entry point the compiler makes to run an async Main ("&lt;Main&gt;").</summary>
    public static bool IsCompilerGeneratedMain(this IMetadataMethod method) => method.IsStatic && method.Name == "<Main>";
  }
}
