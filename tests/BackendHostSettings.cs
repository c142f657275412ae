// The tests of the backend's host run on settings of their own: a settings folder made for this
// test run, which every backend they compose or start reads and writes, so that no test depends on
// what an earlier run, or the user, left in the settings.
internal static class BackendHostSettings
{
  [System.Runtime.CompilerServices.ModuleInitializer]
  internal static void UseASettingsFolderOfThisRun() =>
    System.Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", System.IO.Directory.CreateTempSubdirectory("settings").FullName);
}
