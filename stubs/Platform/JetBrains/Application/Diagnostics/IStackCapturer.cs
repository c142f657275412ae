// Stand-in for the vendor platform's IStackCapturer: saves the stacks of the process's threads to
// a file.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Application.Diagnostics
{
  public interface IStackCapturer
  {
    Task<FileSystemPath> CaptureStackTracesAsync(string description, List<int> threadIds = null);
  }
}
