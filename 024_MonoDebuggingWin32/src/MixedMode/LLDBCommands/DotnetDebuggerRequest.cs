using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Win32.ThreadContexts;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
  /// <summary>What the native debugger's helper asks of the .NET debugger in a mixed-mode session, one type a request.</summary>
  public static class DotnetDebuggerRequest
  {
    /// <summary>Stop the debuggee.</summary>
    public sealed class Pause
    {
    }

    /// <summary>Set a thread's registers.</summary>
    public sealed class SetThreadContextType
    {
      public ulong ThreadId { get; init; }

      /// <summary>The context record the native debugger sent.</summary>
      [NotNull] public byte[] Context { get; init; }

      [NotNull]
      public IThreadContext GetContext([NotNull] CorContextProcessor processor) => processor.FromBytes(Context);
    }

    /// <summary>The threads the native debugger resumes and suspends.</summary>
    public sealed class SetThreadState
    {
      [NotNull] public IReadOnlyList<ulong> ThreadsToResume { get; init; }

      [NotNull] public IReadOnlyList<ulong> ThreadsToSuspend { get; init; }
    }

    /// <summary>The frame a native stack walk is at.</summary>
    public sealed class GetNextFrameRegistersTypeArg
    {
      public ulong ThreadId { get; init; }

      public ulong CurrentFramePC { get; init; }

      public ulong CurrentFrameSP { get; init; }
    }

    /// <summary>The registers of the caller's frame; all zero when it is not known.</summary>
    public struct GetNextFrameRegistersTypeResult
    {
      public ulong PC;
      public ulong SP;
      public ulong FP;
    }

    /// <summary>Set (or clear) a native breakpoint.</summary>
    public sealed class SetBreakpoint
    {
      public ulong Address { get; init; }

      public bool Set { get; init; }
    }
  }
}
