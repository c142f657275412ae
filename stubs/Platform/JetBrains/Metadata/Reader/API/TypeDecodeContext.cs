// Stand-in for the vendor platform's metadata reader: the generic context a token of a method's
// body is decoded in (the method whose and whose type's generic parameters the token refers to).
namespace JetBrains.Metadata.Reader.API
{
  public sealed class TypeDecodeContext
  {
    public TypeDecodeContext(IMetadataMethod method) => Method = method;

    /// <summary>The method whose body holds the tokens; null decodes them outside of any generic context.</summary>
    public IMetadataMethod Method { get; }
  }
}
