// Stand-in for the vendor's ICorDebug wrappers (CorException2EventArgs): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop.Eventing
{
  /// <summary>An exception callback: thrown (first chance), caught (a handler found) or unhandled.</summary>
  public class CorException2EventArgs : CorThreadEventArgs
  {
    public CorException2EventArgs(ICorDebugAppDomain appDomain, ICorDebugThread thread, ICorDebugFrame frame, int offset,
      CorDebugExceptionCallbackType eventType, uint flags) : base(appDomain, thread)
    {
      Frame = frame;
      Offset = offset;
      EventType = eventType;
      Flags = flags;
    }

    /// <summary>The frame of the event: where it was thrown, or of the handler that catches it.</summary>
    public ICorDebugFrame Frame { get; }

    /// <summary>The IL offset in the frame; -1 when there is none.</summary>
    public int Offset { get; }

    public CorDebugExceptionCallbackType EventType { get; }

    public uint Flags { get; }

    /// <summary>Whether the debugger raised the event itself, for Debugger.BreakForUserUnhandledException.</summary>
    public bool IsInsideBreakForUserUnhandledException { get; set; }
  }
}
