/*
 * Checks whether a dump file's format is supported and reads its debug info; the task executor
 * argument is optional.
 */
using JetBrains.Application.Progress;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp;

public interface IDebuggerDumpHelper
{
  bool IsSupportedFormat(FileSystemPath dumpFile);

  DumpInfo GetDebugInfoForDump(FileSystemPath dumpFile, ITaskExecutor taskExecutor = null);
}
