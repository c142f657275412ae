// Stand-in for the vendor platform's metadata reader: an interface a type declares it implements.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataInterfaceImplementation
  {
    IMetadataClassType Interface { get; }

    internal sealed class Of : IMetadataInterfaceImplementation
    {
      public Of(IMetadataClassType @interface) => Interface = @interface;

      public IMetadataClassType Interface { get; }
    }
  }
}
