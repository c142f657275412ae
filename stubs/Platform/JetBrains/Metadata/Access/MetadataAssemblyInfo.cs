// Stand-in for the vendor platform's raw metadata access: the assembly definition row.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Access
{
  public sealed class MetadataAssemblyInfo
  {
    private readonly MetadataToken myToken;

    public MetadataAssemblyInfo(MetadataToken token) => myToken = token;

    public MetadataToken GetToken() => myToken;
  }
}
