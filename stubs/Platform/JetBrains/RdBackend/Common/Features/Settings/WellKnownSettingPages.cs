// Stand-in for the vendor platform's WellKnownSettingPages: the ids of pages of the IDE's settings
// that the backend asks the IDE to open.
namespace JetBrains.RdBackend.Common.Features.Settings
{
  public static class WellKnownSettingPages
  {
    public const string Environment = "Environment";
    public const string Apple = "Apple";
  }
}
