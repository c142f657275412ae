using System;

namespace Mono.Debugging.Client
{
  /// <summary>The debugger could not start or attach to the debuggee.</summary>
  public class DebuggerStartupException : Exception
  {
    /// <param name="message">What went wrong, for the user.</param>
    /// <param name="isUserError">Whether the user can fix it (a setting, a path), rather than the debugger failing.</param>
    public DebuggerStartupException(string message, bool isUserError) : base(message) => IsUserError = isUserError;

    public bool IsUserError { get; }
  }
}
