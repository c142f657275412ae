using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Util;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>What the debugger reads of a function of the debuggee.</summary>
  public static class CorDebugFunctionUtil
  {
    /// <summary>Whether the function is user code (just my code) for the session's debug kind.</summary>
    public static bool IsJustMyCode([CanBeNull] ICorDebugFunction function, DebugKind debugKind)
    {
      if (function == null)
        return false;
      // With the minimum the runtime requires, the debugger asks it for no code status: all code counts.
      if (debugKind == DebugKind.MinimumRequired)
        return true;
      return function.GetJMCStatus(out var isJustMyCode) >= 0 && isJustMyCode;
    }

    /// <summary>The instructions of the function's IL code (as the runtime holds it) from the start offset up to the end one.</summary>
    [NotNull]
    public static System.Collections.Generic.IEnumerable<JetBrains.Metadata.IL.Instruction> EnumerateILInstructions([NotNull] this ICorDebugFunction function,
      uint startOffset, uint endOffset)
    {
      var code = function.GetILCode();
      code.GetSize(out var size).AssertSucceeded("GetSize");
      var il = new byte[size];
      code.GetCode(0, size, size, il, out var fetched).AssertSucceeded("GetCode");
      return MethodBody.DecodeInstructions(fetched == size ? il : System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(il, (int)fetched)))
        .Where(x => x.Offset >= startOffset && (uint)x.Offset < endOffset);
    }

    /// <summary>The IL body of the function, read from its module's metadata.</summary>
    public static bool TryReadIlMethodBody([NotNull] this ICorDebugFunction function, [NotNull] CorDebuggerSession session, out MethodBody body)
    {
      var read = TryReadIlMethodBody(function, session, out IMethodBody methodBody, false);
      body = methodBody as MethodBody;
      return read && body != null;
    }

    /// <summary>The IL body of the function, read from its module's metadata; <paramref name="quiet"/> leaves a failure unlogged.</summary>
    public static bool TryReadIlMethodBody([NotNull] this ICorDebugFunction function, [NotNull] CorDebuggerSession session, out IMethodBody body, bool quiet)
    {
      body = null;
      try
      {
        var metadata = session.GetMetadataForModule(function.GetModule());
        var method = metadata?.GetMethodFromToken(new MetadataToken(function.GetToken()))?.Method;
        body = method == null ? null : metadata.GetMethodBody(method);
      }
      catch (System.Exception e) when (quiet)
      {
        session.Logger.Warn(e, "Failed to read a method body");
      }
      return body != null;
    }
  }
}
