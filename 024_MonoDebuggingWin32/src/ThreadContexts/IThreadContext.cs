namespace Mono.Debugging.Win32.ThreadContexts
{
  /// <summary>A thread's registers as the runtime or the native debugger gives them.</summary>
  public interface IThreadContext
  {
    ulong GetIp();

    ulong GetSp();

    ulong GetFp();

    /// <summary>Whether the thread single-steps (the trap flag).</summary>
    bool GetSingleStep();

    /// <summary>The context as the API takes it.</summary>
    byte[] GetBytes();
  }
}
