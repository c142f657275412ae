// Stand-in for the vendor platform's metadata reader: a parameter of a method.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataParameter
  {
    string Name { get; }

    IMetadataType Type { get; }

    IMetadataMethod DeclaringMethod { get; }
  }
}
