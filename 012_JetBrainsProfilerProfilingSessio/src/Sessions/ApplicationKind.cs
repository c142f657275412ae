namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// The kind of application a profiling session profiles, as the sessions and recent snapshots show
  /// it.
  /// </summary>
  public enum ApplicationKind
  {
    StandaloneApp,
    AnyProcess,
    Attach,
    CoreClr,
    IISExpressApp,
    IISServer,
    MetroApp,
    WcfLibrary,
    WindowsService,
    Mono,
    Unity,
    UnitTests,
    Obsolete
  }
}
