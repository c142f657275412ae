// Stand-in for the vendor platform's log-collection scenarios: log files given by a folder and a
// file mask, for the IDE to collect.
using JetBrains.Util;

namespace JetBrains.Application.Logging.Scenarios
{
  public sealed record FilesByMask(FileSystemPath Directory, string Mask);
}
