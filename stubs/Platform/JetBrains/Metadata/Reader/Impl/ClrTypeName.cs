// Stand-in for the vendor platform's ClrTypeName: a type named by its full CLR name.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class ClrTypeName : IClrTypeName
  {
    public ClrTypeName(string fullName) => FullName = fullName;

    public string FullName { get; }
    public string ShortName => FullName.Substring(FullName.LastIndexOf('.') + 1);
    public override string ToString() => FullName;
  }
}
