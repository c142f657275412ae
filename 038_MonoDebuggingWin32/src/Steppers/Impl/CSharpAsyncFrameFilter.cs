/*
 * Decides whether a stop reached while stepping lies in C# async machinery that should be stepped
 * out of. It reads the metadata declaring type of the frame's method and of its caller's method. A
 * frame is skipped when its own type is a builder or awaiter type in the set, when it is one of
 * four named Task methods, or when it is not MoveNext and its caller's type is a builder type.
 * Only the session is shared between calls, and it is used for metadata lookup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.TypeSystem;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CSharpAsyncFrameFilter : IFrameFilter
  {
    private readonly CorDebuggerSession mySession;
    private readonly ILogger myLogger;

    public CSharpAsyncFrameFilter(CorDebuggerSession session, ILogger logger)
    {
      mySession = session;
      myLogger = logger;
    }

    public bool SkipFrame(ICorDebugFrame frame)
    {
      var method = CorMetadataUtil.GetMetadataMethod(mySession, frame);
      var callerMethod = CorMetadataUtil.GetMetadataMethod(mySession, frame.GetCallerSafe());
      // Both names are null when no metadata method is found; the logging and the comparisons
      // below accept null.
      var name0 = method?.DeclaringType.FullyQualifiedName;
      var name1 = callerMethod?.DeclaringType.FullyQualifiedName;
      myLogger.Trace($"{nameof(CSharpAsyncFrameFilter)}: name0 = {name0}, name1 = {name1}");
      // A null name0 is never in the HashSet, so a frame without metadata falls through to the
      // caller check.
      if (ourSkipTypes.Contains(name0))
        return true;
      // A match here means method was found, so method.Name below cannot throw.
      if (name0 == typeof(System.Threading.Tasks.Task).FullName)
      {
        if (method.Name == nameof(System.Threading.Tasks.Task.Wait) ||
            method.Name == nameof(System.Threading.Tasks.Task.GetAwaiter) ||
            method.Name == "SetNotificationForWaitCompletion" ||
            method.Name == "NotifyDebuggerOfWaitCompletionIfNecessary")
        {
          return true;
        }
      }
      // A null method gives a null name, which differs from "MoveNext", so a frame without
      // metadata is still judged by its caller.
      if (method?.Name != nameof(IAsyncStateMachine.MoveNext))
      {
        // A non-MoveNext frame called directly from builder code is treated as infrastructure,
        // whereas MoveNext itself is user state-machine code and must be stopped in.
        if (name1 == typeof(AsyncTaskMethodBuilder).FullName ||
            name1 == typeof(AsyncTaskMethodBuilder<>).FullName ||
            name1 == "System.Runtime.CompilerServices.AsyncMethodBuilderCore")
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The generic entries hold the open definition's FullName, which carries a backtick arity
    /// suffix (for example "`1").
    /// </summary>
    private static readonly HashSet<string> ourSkipTypes = new HashSet<string>
    {
        typeof(AsyncTaskMethodBuilder).FullName,
        typeof(AsyncTaskMethodBuilder<>).FullName,
        typeof(TaskAwaiter).FullName,
        typeof(TaskAwaiter<>).FullName,
    };
  }
}
