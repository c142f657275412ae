// Stand-in for the vendor platform's IProgressIndicator: the progress of a task.
namespace JetBrains.Application.Progress
{
  public interface IProgressIndicator
  {
  }
}
