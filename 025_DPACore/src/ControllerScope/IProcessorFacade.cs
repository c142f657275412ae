using System.Threading.Tasks;
using DPA.Core.DataSessionScope;
using DPA.Core.Model;
using DPA.Core.Processing;

namespace DPA.Core.ControllerScope
{
  /// <summary>
  /// A consumer of profiled sessions (the analysis, the monitoring): told of each session that
  /// starts, it answers what it wants collected.
  /// </summary>
  public interface IProcessorFacade
  {
    Task<CollectorParameters> SessionStarting(SessionStartingArgs sessionStartingArgs, IDataSession dataSession, ProcessLifetime processLifetime);

    /// <summary>The session that starts: its build configuration, how it was started, and its process (when known).</summary>
    public sealed record SessionStartingArgs(BuildConfigurationInfo BuildConfigurationInfo, bool UnderDebug, bool IsChild, bool IsNative, bool IsAttach,
      SessionProcessInfo ProcessInfo = null);

    /// <summary>The process of a session: its id (when known) and its executable.</summary>
    public sealed record SessionProcessInfo(int? ProcessId, string ExePath);
  }
}
