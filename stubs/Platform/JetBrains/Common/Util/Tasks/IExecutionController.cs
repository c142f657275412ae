// Stand-in for the vendor platform's IExecutionController: what a scheduled task may ask of the
// scheduler that runs it.
using System.Threading;

namespace JetBrains.Common.Util.Tasks
{
  public interface IExecutionController
  {
    CancellationToken Token { get; }
  }
}
