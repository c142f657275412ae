// Stand-in for the vendor platform's DotNetCoreToolset: a .NET installation with the SDK chosen
// from it.
using JetBrains.Application.platforms;

namespace JetBrains.ProjectModel.BuildTools
{
  public sealed class DotNetCoreToolset
  {
    public DotNetCoreToolset(IDotNetCoreCli cli, DotNetCoreSdk sdk)
    {
      Cli = cli;
      Sdk = sdk;
    }

    public IDotNetCoreCli Cli { get; }
    public DotNetCoreSdk Sdk { get; }
  }
}
