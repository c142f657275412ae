// Stand-in for the vendor platform's task helpers: whether a task ran to completion.
using System.Threading.Tasks;

namespace JetBrains.Common.Util.Tasks
{
  public static class TaskSucceededEx
  {
    public static bool IsSucceededEx(this Task task) => task != null && task.Status == TaskStatus.RanToCompletion;
  }
}
