<<<<<<< HEAD
// Stand-in for the vendor platform's TaskCancelable: whether the user can cancel a task.
=======
// Stand-in for the vendor platform's TaskCancelable: whether the user may cancel a task.
>>>>>>> task-005d
namespace JetBrains.Application.Progress
{
  public enum TaskCancelable
  {
    No,
    Yes
  }
}
