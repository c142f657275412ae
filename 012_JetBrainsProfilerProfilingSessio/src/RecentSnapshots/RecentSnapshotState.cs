namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>
  /// How a recent snapshot is kept: None for entries stored before the state was written (their
  /// folder then tells whether they are temporary).
  /// </summary>
  public enum RecentSnapshotState
  {
    None,
    Temporary,
    Saved
  }
}
