// Stand-in for the vendor platform's GlobalJsonModel: the SDK section of a global.json file.
namespace JetBrains.Application.platforms.GlobalJson
{
  public sealed record GlobalJsonModel(string SdkVersion, GlobalJsonRollForwardPolicy RollForward, bool? AllowPrerelease)
  {
    public static readonly GlobalJsonModel Default = new GlobalJsonModel(null, GlobalJsonRollForwardPolicy.Unspecified, null);
  }
}
