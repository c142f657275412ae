// Stand-in for the vendor platform's TaskCancelable: whether the user can cancel a task.
namespace JetBrains.Application.Progress
{
  public enum TaskCancelable
  {
    No,
    Yes
  }
}
