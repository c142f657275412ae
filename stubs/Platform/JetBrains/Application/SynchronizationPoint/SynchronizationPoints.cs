// Stand-in for the vendor platform's SynchronizationPoints: the points where the shell brings its
// caches up to date with the file system.
namespace JetBrains.Application.SynchronizationPoint
{
  [ShellComponent]
  public class SynchronizationPoints
  {
  }
}
