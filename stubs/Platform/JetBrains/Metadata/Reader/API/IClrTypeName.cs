// Stand-in for the vendor platform's IClrTypeName: a type's full CLR name.
namespace JetBrains.Metadata.Reader.API
{
  public interface IClrTypeName
  {
    string FullName { get; }
    string ShortName { get; }
    string GetNamespaceName() => FullName.LastIndexOf('.') is var dot and > 0 ? FullName.Substring(0, dot) : "";
  }
}
