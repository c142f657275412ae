namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
  /// <summary>Answers one kind of the native debugger helper's requests (taken as they come, untyped).</summary>
  public interface ILLDBHelperCommand
  {
    object Execute(object arg);

    /// <summary>Whether the request is of this command's kind.</summary>
    bool IsApplicable(object arg);

    /// <summary>Hands the answer back to the native debugger.</summary>
    void SendRequest(object arg, MemoryMapperManager manager);

    /// <summary>Whether the command runs on the debugger's main thread.</summary>
    bool RequiresMainThread { get; }
  }

  /// <summary>Answers the native debugger helper's requests of one type.</summary>
  public interface ILLDBHelperCommand<in TArg, out TResult> : ILLDBHelperCommand
  {
    TResult Execute(TArg arg);
  }
}
