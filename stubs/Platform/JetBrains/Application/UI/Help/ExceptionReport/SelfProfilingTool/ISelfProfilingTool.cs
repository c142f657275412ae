// Stand-in for the vendor platform's ISelfProfilingTool: profiles the process itself.
using JetBrains.Util;

namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  public interface ISelfProfilingTool
  {
    FileSystemPath SnapshotsFolder { get; }
  }
}
