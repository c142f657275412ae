using System.Threading;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public partial class RiderDotTraceAiHost
  {
    /// <summary>
    /// Opens a session over the snapshot: a new id, a lifetime of its own within the host's, and the
    /// creation of its AI user, which the session's calls await.
    /// </summary>
    private SdkSession CreateAiSession(FileSystemPath snapshotPath)
    {
      var session = new SdkSession(Interlocked.Increment(ref myNextId));
      var lifetimeDefinition = myLifetime.CreateNested();
      var task = CreateAiUserTask(lifetimeDefinition.Lifetime, snapshotPath);
      myOpenedSessions[session] = new AiUserTask(lifetimeDefinition, task);
      return session;
    }

    private Task<string> SetFilter(Lifetime _, SetFilterParams @params)
    {
      return this.WithAiSession(@params.SessionId, aiUserTask => aiUserTask.SetFilter(@params.Filters));
    }
  }
}
