namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
  /// <summary>Answers one kind of the native debugger helper's requests.</summary>
  public interface ILLDBHelperCommand<in TArg, out TResult>
  {
    TResult Execute(TArg arg);

    object Execute(object arg);

    /// <summary>Whether the request is of this command's kind.</summary>
    bool IsApplicable(object arg);

    /// <summary>Hands the answer back to the native debugger.</summary>
    void SendRequest(object arg, MemoryMapperManager manager);

    /// <summary>Whether the command runs on the debugger's main thread.</summary>
    bool RequiresMainThread { get; }
  }
}
