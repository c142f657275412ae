// Stand-in for the vendor platform's TxBuildEventKind: the kind of a build event as the build's log transport sends it.
namespace JetBrains.Platform.BuildEvents
{
  public enum TxBuildEventKind
  {
    Info,
    Warning,
    Error,
    Started,
    Finished
  }
}
