using System.Collections.Concurrent;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>The call each thread steps into by a smart step into, as the debugger's host chose it, until the step reaches it.</summary>
  [DebuggerSessionComponent]
  public class SmartStepIntoChoices : ISmartStepIntoProvider
  {
    private readonly ConcurrentDictionary<long, SmartStepIntoInfo> myChoices = new();

    public SmartStepIntoInfo GetSmartStepIntoInfo(long threadId) => myChoices.TryGetValue(threadId, out var info) ? info : null;

    /// <summary>The thread's next steps go into the chosen call.</summary>
    public void Choose(long threadId, [NotNull] SmartStepIntoInfo info) => myChoices[threadId] = info;

    /// <summary>The thread's smart step into ended.</summary>
    public void Clear(long threadId) => myChoices.TryRemove(threadId, out _);
  }
}
