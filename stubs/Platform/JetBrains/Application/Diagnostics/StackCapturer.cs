// Stand-in for the vendor platform's StackCapturer: the base of stack capturers; each capture runs
// between StartService and StopService.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Application.Diagnostics
{
  public abstract class StackCapturer : IStackCapturer
  {
    protected StackCapturer(ILogger logger) { Logger = logger; }

    protected ILogger Logger { get; }
    protected int ProcessId => System.Environment.ProcessId;

    public async Task<FileSystemPath> CaptureStackTracesAsync(string description, List<int> threadIds = null)
    {
      StartService();
      try
      {
        return await CaptureStackTracesImplAsync(description, threadIds);
      }
      finally
      {
        StopService();
      }
    }

    protected abstract void StartService();
    protected abstract void StopService();
    protected abstract Task<FileSystemPath> CaptureStackTracesImplAsync(string description, List<int> threadIds = null);
  }
}
