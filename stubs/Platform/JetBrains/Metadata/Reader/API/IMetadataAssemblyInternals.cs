// Stand-in for the vendor platform's metadata reader: lookups of an assembly by raw metadata tokens.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataAssemblyInternals
  {
    /// <summary>The method a method definition or method specification token stands for; null for another token or when it cannot be read.</summary>
    MethodSpecification GetMethodFromToken(MetadataToken token);
  }
}
