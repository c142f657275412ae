// Stand-in for the vendor platform's names of the settings that the session conductor sends to the IDE.

namespace JetBrains.MelbeTra.UnitTestFramework.Settings
{
  public static class UnitTestSessionConductorSettingsKeys
  {
    public static bool WrapLongLinesInUnitTestSessionOutput => false;
  }
}
