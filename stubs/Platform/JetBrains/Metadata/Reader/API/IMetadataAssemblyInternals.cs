// Stand-in for the vendor platform's metadata reader: lookups of an assembly by raw metadata
// tokens (as IL refers to members), and method bodies.
using JetBrains.Metadata.Access;
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataAssemblyInternals
  {
    /// <summary>The method a method definition or method specification token stands for; null for another token or when it cannot be read.</summary>
    MethodSpecification GetMethodFromToken(MetadataToken token);

    /// <summary>
    /// The method a method definition, member reference or method specification token of the
    /// context method's body stands for (generic parameters in it refer to the context's); null
    /// when it cannot be found (a method of an array type, for one).
    /// </summary>
    MethodSpecification GetMethodFromToken(MetadataToken token, IMetadataMethod context);

    /// <summary>The same, in the decode context's method.</summary>
    MethodSpecification GetMethodFromToken(MetadataToken token, TypeDecodeContext context);

    /// <summary>The field a field definition or member reference token of the context method's body stands for; null when it cannot be found.</summary>
    FieldSpecification GetFieldFromToken(MetadataToken token, IMetadataMethod context);

    /// <summary>The type a type definition, reference or specification token of the context method's body stands for.</summary>
    IMetadataType GetTypeFromToken(MetadataToken token, IMetadataMethod context);

    /// <summary>The IL body of a method of this assembly; null for a method without one.</summary>
    IMethodBody GetMethodBody(IMetadataMethod method);
  }
}
