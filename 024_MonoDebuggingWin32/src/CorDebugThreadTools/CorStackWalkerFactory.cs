using System.Collections.Generic;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.CorDebugThreadTools
{
  /// <summary>
  /// Walks a thread's call stack by its chains: from the active chain to its callers, the frames of
  /// each chain in order. A managed-only walk leaves out the runtime's internal frames.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorStackWalkerFactory : IStackWalkerFactory
  {
    public IStackWalker CreateStackWalker(StackWalkerType type) => new ChainsWalker(type);

    private sealed class ChainsWalker : IStackWalker
    {
      private readonly StackWalkerType myType;

      public ChainsWalker(StackWalkerType type) => myType = type;

      public IReadOnlyList<ICorDebugFrame> Walk(ICorDebugThread thread)
      {
        var frames = new List<ICorDebugFrame>();
        if (thread.GetActiveChain(out var chain) < 0)
          return frames;
        while (chain != null)
        {
          if (chain.EnumerateFrames(out var chainFrames) >= 0 && chainFrames != null)
            foreach (var frame in chainFrames)
              if (myType == StackWalkerType.Full || frame is not ICorDebugInternalFrame)
                frames.Add(frame);
          if (chain.GetCaller(out var caller) < 0)
            break;
          chain = caller;
        }
        return frames;
      }
    }
  }
}
