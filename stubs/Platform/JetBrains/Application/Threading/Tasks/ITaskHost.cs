// Stand-in for the vendor platform's task host: the task scheduler that the shell's background
// work runs on.
using System.Threading.Tasks;

namespace JetBrains.Application.Threading.Tasks
{
  public interface ITaskHost
  {
    TaskScheduler Scheduler { get; }
  }
}
