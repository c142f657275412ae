// Stand-in for the vendor platform's RoslynWorkerHost: the host of the analyzer worker, a program
// that is not here: each start begins a new session of the worker (the one before it ends), in
// which no worker process runs.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Roslyn.Host
{
  [SolutionComponent]
  public class RoslynWorkerHost
  {
    private readonly ILogger myLogger;
    private readonly SequentialLifetimes myWorkerLifetimes;

    public RoslynWorkerHost(Lifetime lifetime, ILogger logger)
    {
      myLogger = logger;
      myWorkerLifetimes = new SequentialLifetimes(lifetime);
    }

    /// <summary>The lifetime of the worker's current session; terminated before the first start.</summary>
    public Lifetime WorkerLifetime { get; private set; } = Lifetime.Terminated;

    /// <summary>Starts the worker, in a new session when asked to or when none runs.</summary>
    public void StartProcess(bool useNewLifetime = false)
    {
      if (!useNewLifetime && WorkerLifetime.IsAlive) return;
      WorkerLifetime = myWorkerLifetimes.Next();
      myLogger.Info("The analyzer worker's session began; the worker program is not here, so no process runs in it");
    }
  }
}
