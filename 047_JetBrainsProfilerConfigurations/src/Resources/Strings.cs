namespace JetBrains.Profiler.Configurations.Resources
{
  /// <summary>
  /// The resource strings of the profiling configurations' settings. The settings keys name their
  /// descriptions in it; no string is read from it here.
  /// </summary>
  public static class Strings
  {
  }
}
