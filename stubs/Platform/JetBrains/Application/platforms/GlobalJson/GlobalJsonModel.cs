// Stand-in for the vendor platform's GlobalJsonModel: the SDK section of a global.json file.
using NuGet.Versioning;

namespace JetBrains.Application.platforms.GlobalJson
{
  public sealed record GlobalJsonModel(NuGetVersion SdkVersion, bool? AllowPrerelease, GlobalJsonRollForwardPolicy? RollForward)
  {
    public static readonly GlobalJsonModel Default = new GlobalJsonModel(null, null, null);
  }
}
