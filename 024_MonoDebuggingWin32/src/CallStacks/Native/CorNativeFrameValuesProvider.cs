/*
 * Session component for CorDebuggerType that reuses the generic native frame value provider for
 * ICorFrame and ICorValue. It passes the logger to the base class and keeps the session.
 */
using Autofac;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.CallStacks.Native
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorNativeFrameValuesProvider : NativeFrameValuesProvider<ICorFrame, ICorValue>
  {
    private readonly CorDebuggerSession mySession;

    public CorNativeFrameValuesProvider(CorDebuggerSession session, ILogger logger)
      : base(logger)
    {
      mySession = session;
    }
  }
}
