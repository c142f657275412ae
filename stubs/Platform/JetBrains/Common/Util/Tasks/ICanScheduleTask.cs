// Stand-in for the vendor platform's ICanScheduleTask: a queue that runs the tasks given to it.
using System;
using System.Threading.Tasks;

namespace JetBrains.Common.Util.Tasks
{
  public interface ICanScheduleTask
  {
    Task Schedule(Action<IExecutionController> task);
    Task<T> Schedule<T>(Func<IExecutionController, T> task);
  }
}
