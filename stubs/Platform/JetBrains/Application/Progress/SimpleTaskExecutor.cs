// Stand-in for the vendor platform's SimpleTaskExecutor: runs the tasks of a change at once, with no
// progress shown.
namespace JetBrains.Application.Progress
{
  public sealed class SimpleTaskExecutor
  {
    public static readonly SimpleTaskExecutor Instance = new SimpleTaskExecutor();

    private SimpleTaskExecutor() { }
  }
}
