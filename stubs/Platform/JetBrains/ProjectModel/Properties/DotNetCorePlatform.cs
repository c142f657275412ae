// Stand-in for the vendor platform's DotNetCorePlatform: the SDK of an SDK-style project, as its project
// file names it (such as Microsoft.NET.Sdk.Web).
namespace JetBrains.ProjectModel.Properties
{
  public sealed class DotNetCorePlatform
  {
    public DotNetCorePlatform(string sdk) { Sdk = sdk; }

    public string Sdk { get; }
    public override string ToString() => Sdk;
  }
}
