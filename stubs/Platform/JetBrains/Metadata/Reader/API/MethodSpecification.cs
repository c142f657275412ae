// Stand-in for the vendor platform's metadata reader: the method a method token stands for.
namespace JetBrains.Metadata.Reader.API
{
  public sealed class MethodSpecification
  {
    public MethodSpecification(IMetadataMethod method) => Method = method;

    public IMetadataMethod Method { get; }
  }
}
