/*
 * Declares what a paused frame offers. This includes its place in the call stack, its session,
 * module and caller, and the values visible in it. Arguments, locals, this, the active exception
 * and extra values are each fetched on demand under the options given, and expressions can be
 * evaluated in the frame.
 */
using System.Collections.Generic;
using Debugger.Common.Ranges;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>A frame of a paused thread's call stack: where it is, and the values it sees.</summary>
  public interface IStackFrame : IDebuggerHierarchyObject
  {
    [NotNull] ICallStack CallStack { get; }

    /// <summary>0 for the top frame, growing towards the thread's start.</summary>
    int Index { get; }

    [NotNull] IStackFrameProperties Properties { get; }

    [NotNull] IEnumerable<IStackFrameExtension> Extensions { get; }

    [NotNull] IDebuggerSession DebuggerSession { get; }

    [CanBeNull] IModuleInfo ModuleInfo { get; }

    [CanBeNull] IStackFrame CallerFrame { get; }

    /// <summary>
    /// Arguments and the active exception need only fetch options, whereas locals and this take
    /// full presentation options.
    /// </summary>
    [NotNull] IEnumerable<IValue> GetArguments2([NotNull] IValueFetchOptions options);

    [NotNull] IEnumerable<IValue> GetLocalVariables2([NotNull] IPresentationOptions options);

    /// <summary>
    /// Extra values take a lifetime instead of options.
    /// </summary>
    [NotNull] IEnumerable<IValueEntity> GetExtraValues(Lifetime lifetime);

    [CanBeNull] IValue GetThis([NotNull] IPresentationOptions options);

    [CanBeNull] IValue GetActiveException([NotNull] IValueFetchOptions options);

    [NotNull] IValue EvaluateExpression([NotNull] string expression, [NotNull] IEvaluationOptions options);

    void ResetProperties();

    PositionSpan? GetFrameRange();
  }
}
