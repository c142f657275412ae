// Stand-in for the profiler's event of a finished log file.
using JetBrains.Profiler.Identities;
using JetBrains.Util;

namespace JetBrains.Profiler.Profile
{
  public sealed class LogDoneEventArgs
  {
    public LogDoneEventArgs(LogSource logSource, FileSystemPath logFile, IIdentity identity = null)
    {
      LogSource = logSource;
      LogFile = logFile;
      Identity = identity;
    }

    public LogSource LogSource { get; }
    public FileSystemPath LogFile { get; }
    public IIdentity Identity { get; }
  }
}
