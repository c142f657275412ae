namespace JetBrains.dotTrace.SdkDaemon
{
  /// <summary>
  /// A type of the daemon's assembly, by which the IDE side finds that assembly: its name and its
  /// folder, where the daemon's program lies.
  /// </summary>
  public static class SdkDaemonAssemblyAnchor
  {
  }
}
