// Stand-in for the vendor's ICorDebug wrappers (CorExceptionUnwind2EventArgs): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop.Eventing
{
  /// <summary>An exception's unwinding of the stack began, or its handler is entered.</summary>
  public class CorExceptionUnwind2EventArgs : CorThreadEventArgs
  {
    public CorExceptionUnwind2EventArgs(ICorDebugAppDomain appDomain, ICorDebugThread thread, uint eventType, uint flags) : base(appDomain, thread)
    {
      EventType = eventType;
      Flags = flags;
    }

    public uint EventType { get; }

    public uint Flags { get; }
  }
}
