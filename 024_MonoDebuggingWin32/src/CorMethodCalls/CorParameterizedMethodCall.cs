/*
 * Holds a function, its type and method generic arguments, and its argument values, and starts a
 * function evaluation of them through ICorDebugEval2. Subclasses reuse these fields and override
 * Start and Description for other kinds of evaluation.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.CorCalls;

namespace Mono.Debugging.Win32.CorMethodCalls
{
  /// <summary>
  /// A call of the function with the type's and then the method's generic arguments; the arguments
  /// start with <c>this</c> for an instance method.
  /// </summary>
  public class CorParameterizedMethodCall : CorCall
  {
    /// <summary>
    /// Public, so other calls show the same text for a type the session cannot name.
    /// </summary>
    public const string UnknownTypeName = "[Unknown type]";
    protected const string UnknownMethodName = "[Unknown method]";

    protected readonly ICorDebugFunction Function;
    protected readonly ICorDebugType[] TypeGenericArgs;
    protected readonly ICorDebugType[] MethodGenericArgs;
    protected readonly ICorDebugValue[] Args;

    public CorParameterizedMethodCall([NotNull] CorDebuggerSession session, [NotNull] ICorDebugFunction function,
      [NotNull] ICorDebugType[] typeGenericArgs, [NotNull] ICorDebugType[] methodGenericArgs, [NotNull] ICorDebugValue[] args,
      [NotNull] IThread thread, [NotNull] IValueFetchOptions options, [NotNull] ICorDebugEval eval) : base(session, thread, options, eval)
    {
      Function = function;
      TypeGenericArgs = typeGenericArgs;
      MethodGenericArgs = methodGenericArgs;
      Args = args;
    }

    /// <summary>
    /// Type arguments come first, then method arguments, in the order CallParameterizedFunction
    /// takes them. A new array is built on each access; for example, [int] and [string] give [int,
    /// string].
    /// </summary>
    [NotNull] protected ICorDebugType[] TypeArgs => TypeGenericArgs.Concat(MethodGenericArgs).ToArray();

    /// <summary>
    /// When the session has no method info for the function, the unknown-method text is shown.
    /// </summary>
    public override string Description => CorMetadataUtil.GetMethodInfo(Function, Session)?.ToString() ?? UnknownMethodName;

    /// <summary>
    /// TypeArgs is read twice, which builds two arrays of the same length.
    /// </summary>
    public override int Start() =>
      Eval.QIStrong<ICorDebugEval2>().CallParameterizedFunction(Function, (uint)TypeArgs.Length, TypeArgs, (uint)Args.Length, Args);
  }
}
