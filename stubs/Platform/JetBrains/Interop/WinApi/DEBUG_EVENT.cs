// Stand-in for the vendor platform's Windows declarations: a debug event of the Windows debugging API
// (the fields its callers read: the event's code, process and thread, and an exception event's record).
namespace JetBrains.Interop.WinApi
{
  public struct DEBUG_EVENT
  {
    public uint dwDebugEventCode;
    public uint dwProcessId;
    public uint dwThreadId;
    public Union u;

    public struct Union
    {
      public EXCEPTION_DEBUG_INFO Exception;
    }

    public struct EXCEPTION_DEBUG_INFO
    {
      public EXCEPTION_RECORD ExceptionRecord;
      public uint dwFirstChance;
    }

    public struct EXCEPTION_RECORD
    {
      public uint ExceptionCode;
      public uint ExceptionFlags;
      public ulong ExceptionAddress;
    }

    /// <summary>The exception of an exception event, as the user reads it.</summary>
    public string PresentException() =>
      $"Exception 0x{u.Exception.ExceptionRecord.ExceptionCode:X8} at 0x{u.Exception.ExceptionRecord.ExceptionAddress:X} on thread {dwThreadId}" +
      (u.Exception.dwFirstChance != 0 ? " (first chance)" : "");
  }
}
