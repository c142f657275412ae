using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Interop.WinApi;
using JetBrains.UI.Interop;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.ThreadContexts
{
  /// <summary>Reads and writes the debuggee's thread contexts (x64 records) through the runtime.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorContextProcessor
  {
    /// <summary>The context of the stack walk's current frame.</summary>
    [NotNull]
    public IThreadContext GetThreadContext([NotNull] ICorDebugStackWalk stackWalk, ContextFlagsMask flags)
    {
      var bytes = new byte[Amd64ThreadContext.Size];
      HResultsEx.AssertSucceeded(stackWalk.GetContext((uint)flags, (uint)bytes.Length, out _, bytes), "GetContext");
      return new Amd64ThreadContext(bytes);
    }

    /// <summary>A context record as the native debugger sent it.</summary>
    [NotNull]
    public IThreadContext FromBytes([NotNull] byte[] bytes) => new Amd64ThreadContext(bytes);

    public void SetThreadContext([NotNull] IThreadContext context, uint threadId, [NotNull] ICorDebugProcess process)
    {
      var bytes = context.GetBytes();
      HResultsEx.AssertSucceeded(process.SetThreadContext(threadId, (uint)bytes.Length, bytes), "SetThreadContext");
    }
  }
}
