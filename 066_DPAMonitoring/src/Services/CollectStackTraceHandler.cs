using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Microsoft.Diagnostics.Runtime;

namespace DPA.Monitoring.Services
{
  /// <summary>
  /// Answers the IDE's requests for the managed call stacks of a monitored session's process: it
  /// attaches to the process, stopping it while the frames are read (the stacks of running threads
  /// change under a walk), and writes each managed thread's frames.
  /// </summary>
  public class CollectStackTraceHandler
  {
    public CollectStackTraceHandler(MonitoringProtocolModel model, Lifetime lifetime)
    {
      model.CollectStackTraces.SetAsync((requestLifetime, sessionId) =>
      {
        if (!model.Sessions.TryGetValue(sessionId, out var session) || session.Pid.Value is not { } pid)
          throw new InvalidOperationException($"The process of the session {sessionId} is not known");
        if (session.IsFinished.Value)
          throw new InvalidOperationException($"The process of the session {sessionId} has finished");
        return Task.Run(() => CollectStackTraces(pid), requestLifetime);
      });
    }

    public static string CollectStackTraces(int pid)
    {
      var text = new StringBuilder();
      using var target = DataTarget.AttachToProcess(pid, suspend: true);
      foreach (var clrInfo in target.ClrVersions)
      {
        using var runtime = clrInfo.CreateRuntime();
        foreach (var thread in runtime.Threads.Where(t => t.IsAlive))
        {
          text.AppendLine($"Thread {thread.ManagedThreadId} (0x{thread.OSThreadId:x}):");
          foreach (var frame in thread.EnumerateStackTrace())
            text.AppendLine($"  at {frame}");
        }
      }
      return text.ToString();
    }
  }
}
