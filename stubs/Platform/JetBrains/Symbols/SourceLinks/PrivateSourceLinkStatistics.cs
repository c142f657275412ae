// Stand-in for the vendor platform's statistics of private source links: the counts go to the log
// (no usage statistics service here).
using System.Threading;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;

namespace JetBrains.Symbols.SourceLinks
{
  [ShellComponent]
  public class PrivateSourceLinkStatistics : IPrivateSourceLinkStatistics
  {
    private int myNoReaction;
    private int myAuthorized;

    public void NoReaction() => Logger.GetLogger<PrivateSourceLinkStatistics>().Info($"Source link notifications left unanswered: {Interlocked.Increment(ref myNoReaction)}");

    public void Authorized() => Logger.GetLogger<PrivateSourceLinkStatistics>().Info($"Source link servers authorized: {Interlocked.Increment(ref myAuthorized)}");
  }
}
