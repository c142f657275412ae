// Stand-in for the vendor platform's BuildEventKind: what a build event tells.
namespace JetBrains.Platform.BuildEvents
{
  public enum BuildEventKind
  {
    Info,
    Warning,
    Error,
    Started,
    Finished
  }
}
