// Stand-in for the vendor platform's GlobalJsonRollForwardPolicy: the SDK roll-forward policies of
// a global.json file.
namespace JetBrains.Application.platforms.GlobalJson
{
  public enum GlobalJsonRollForwardPolicy
  {
    Unspecified,
    Patch,
    Feature,
    Minor,
    Major,
    LatestPatch,
    LatestFeature,
    LatestMinor,
    LatestMajor,
    Disable
  }
}
