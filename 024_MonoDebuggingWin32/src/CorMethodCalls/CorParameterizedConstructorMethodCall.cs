/*
 * Starts a constructor call that allocates and initializes a new object. It reuses the
 * parameterized call's fields with an empty list of method generic arguments.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Win32.CorMethodCalls
{
  /// <summary>A new object of the constructor's type (with the type's generic arguments), made by the constructor with the arguments.</summary>
  public class CorParameterizedConstructorMethodCall : CorParameterizedMethodCall
  {
    public CorParameterizedConstructorMethodCall([NotNull] CorDebuggerSession session, [NotNull] ICorDebugFunction constructor,
      [NotNull] ICorDebugType[] typeGenericArgs, [NotNull] ICorDebugValue[] args, [NotNull] IThread thread,
      [NotNull] IValueFetchOptions options, [NotNull] ICorDebugEval eval)
      : base(session, constructor, typeGenericArgs, Array.Empty<ICorDebugType>(), args, thread, options, eval)
    {
    }

    /// <summary>
    /// Puts "new " before the constructor's description, or before the unknown-method text.
    /// </summary>
    public override string Description => "new " + base.Description;

    /// <summary>
    /// Only the type's generic arguments are passed. Args holds the constructor arguments without
    /// this, since the runtime creates the object itself.
    /// </summary>
    public override int Start() =>
      Eval.QIStrong<ICorDebugEval2>().NewParameterizedObject(Function, (uint)TypeGenericArgs.Length, TypeGenericArgs, (uint)Args.Length, Args);
  }
}
