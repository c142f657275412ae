using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  /// <summary>
  /// The platform type of the unit-test settings for the platform type that the frontend's launch
  /// options choose (None is no preference).
  /// </summary>
  public static class RiderUnitTestSettingsPlatformTypeConverter
  {
    public static PlatformType? GetUnitTestingPlatformType(RdUnitTestPlatformType platformType) => platformType.FromRd();
  }
}
