using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>Runs a method of the debuggee's core library in the debugger's own runtime, on copies of the values, for hooks that emulate it.</summary>
  public static class MethodHookingUtils
  {
    /// <summary>The debugger runtime's method of the same type, name and parameter types; null when its runtime has none.</summary>
    [CanBeNull]
    public static MethodInfo TryGetRuntimeMethod([NotNull] MethodInstantiation method)
    {
      var metadataMethod = method.MethodSpecification.Method;
      var type = typeof(object).Assembly.GetType(method.MethodSpecification.OwnerType.Type.FullyQualifiedName);
      if (type == null)
        return null;
      var parameterTypes = metadataMethod.Parameters.Select(p => ToRuntimeType(p.Type.SubstituteGenericArguments(method))).ToArray();
      if (parameterTypes.Any(x => x == null))
        return null;
      const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
      return type.GetMethod(metadataMethod.Name, all, null, parameterTypes, null);
    }

    /// <summary>
    /// Calls the function; an exception it throws (the method's own, unwrapped from reflection) is
    /// given back as the interpreted exception instead, with the default result.
    /// </summary>
    public static TResult CallMethodOnDebuggerRuntime<T1, T2, T3, T4, TResult>([NotNull] MethodInstantiation method,
      [NotNull] Func<T1, T2, T3, T4, TResult> call, T1 arg1, T2 arg2, T3 arg3, T4 arg4,
      [CanBeNull] out ThrownExceptionStackValue exception, [NotNull] IInterpreterContext context)
    {
      exception = null;
      try
      {
        return call(arg1, arg2, arg3, arg4);
      }
      catch (TargetInvocationException e) when (e.InnerException != null)
      {
        exception = IInterpreterStackValueEx.CreateInterpreterThrownException(e.InnerException, context.KnownTypesProvider);
      }
      catch (Exception e) when (e is not OperationCanceledException)
      {
        exception = IInterpreterStackValueEx.CreateInterpreterThrownException(e, context.KnownTypesProvider);
      }

      return default;
    }

    private static Type ToRuntimeType(IMetadataType type) => type switch
    {
      IMetadataArrayType { IsVector: true } array => ToRuntimeType(array.ElementType)?.MakeArrayType(),
      IMetadataArrayType array => ToRuntimeType(array.ElementType)?.MakeArrayType((int)array.Rank),
      IMetadataReferenceType reference => ToRuntimeType(reference.Type)?.MakeByRefType(),
      IMetadataClassType { Arguments.Length: 0 } classType => typeof(object).Assembly.GetType(classType.Type.FullyQualifiedName),
      _ => null
    };
  }
}
