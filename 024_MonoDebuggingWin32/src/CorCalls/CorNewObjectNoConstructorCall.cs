/*
 * Describes and starts a function evaluation that allocates an instance of a class, generic or
 * not, through ICorDebugEval2 without running any constructor.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.CorMethodCalls;

namespace Mono.Debugging.Win32.CorCalls
{
  /// <summary>An instance of the class (with its generic arguments) whose fields keep their defaults: no constructor runs.</summary>
  public sealed class CorNewObjectNoConstructorCall : CorCall
  {
    private readonly ICorDebugClass myClass;
    private readonly ICorDebugType[] myTypeArgs;

    public CorNewObjectNoConstructorCall([NotNull] CorDebuggerSession session, [NotNull] ICorDebugClass @class,
      [NotNull] ICorDebugType[] typeArgs, [NotNull] IThread thread, [NotNull] IValueFetchOptions options, [NotNull] ICorDebugEval eval)
      : base(session, thread, options, eval)
    {
      myClass = @class;
      myTypeArgs = typeArgs;
    }

    /// <summary>
    /// When the session cannot name the class, the shared unknown-type text is used.
    /// </summary>
    public override string Description =>
      "new object of " + (Session.GetTypeName(myClass) ?? CorParameterizedMethodCall.UnknownTypeName) + " with no constructor";

    /// <summary>
    /// Returns the HRESULT of starting the evaluation. The count passed is the array's length, so
    /// an empty array means a non-generic class.
    /// </summary>
    public override int Start() =>
      Eval.QIStrong<ICorDebugEval2>().NewParameterizedObjectNoConstructor(myClass, (uint)myTypeArgs.Length, myTypeArgs);
  }
}
