using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;
using Mono.Debugging.Win32.TypeSystem;

namespace Mono.Debugging.Win32
{
  /// <summary>Reads of the debuggee's state that run no code in it.</summary>
  public static class InterpretUtils
  {
    /// <summary>
    /// The static field's value where the runtime holds it, with no call in the debuggee: the field of
    /// a class (not generic) that the runtime has initialised. A class whose initialiser has not run
    /// gives false, as no virtual execution of its initialiser is in these sources, and the caller
    /// reads the field its own way.
    /// </summary>
    public static bool TryGetStaticFieldRunCCtorIfNeeded([NotNull] IStackFrame frame, [NotNull] IMetadataField field,
      [NotNull] IValueFetchOptions options, [NotNull] ILogger logger, out ICorDebugValue value)
    {
      value = null;
      var corFrame = StackFrameEx.CorFrame(frame).GetCorDebugFrame();
      if (corFrame == null || field.DeclaringType.TypeParameters.Length > 0 || frame.DebuggerSession.TypeUniverse is not CorTypeUniverse universe)
        return false;
      try
      {
        var type = universe.GetCorType(universe.GetAppDomain(frame.GetAppDomainId()), field.DeclaringType.ToLite());
        return type.GetStaticFieldValue(field.Token.Value, corFrame, out value) >= 0 && value != null;
      }
      catch (Exception e)
      {
        logger.Warn(e, $"Failed to read static field {field.Name}");
        return false;
      }
    }

    /// <summary>
    /// Runs the function on the debugger's side, by the core's IL interpreter, with no call in the
    /// debuggee: for arguments (<c>this</c> first) that are primitives, strings or nulls, read from
    /// the debuggee. Its result is made in the debuggee: a primitive or a null (a string only where
    /// the state may change, as making one is an evaluation). False when an argument or the result
    /// is of another kind, the method cannot be interpreted or it threw; the caller then calls it.
    /// </summary>
    public static bool TryInterpret([NotNull] IStackFrame frame, [NotNull] ICorDebugFunction function, [NotNull] ICorDebugValue[] arguments,
      [NotNull] ICorDebugType[] methodGenericArguments, [NotNull] ICorDebugType[] typeGenericArguments, [NotNull] IValueFetchOptions options,
      bool allowChangeState, [NotNull] ILogger logger, out ICorDebugValue result)
    {
      result = null;
      var session = (CorDebuggerSession)frame.DebuggerSession;
      try
      {
        var method = CorMetadataUtil.GetMethodInfo(function, session);
        var corLib = Mono.Debugging.Utils.AppDomainsInfoUtil.GetCorLibModule(session.AppDomainsManager)?.Metadata?.MetadataAssembly;
        if (method == null || corLib == null)
          return false;
        var knownTypes = new MetadataKnownTypesProvider(corLib);
        var values = new IInterpreterStackValue[arguments.Length];
        for (var i = 0; i < arguments.Length; i++)
          if ((values[i] = ToStackValue(arguments[i], session, knownTypes)) == null)
            return false;

        var owner = new MetadataClassType(method.OwnerType.Type, typeGenericArguments.ConstructMetadataTypes(session));
        var instantiation = new MethodInstantiation(new MethodSpecification(method.Method, owner, methodGenericArguments.ConstructMetadataTypes(session)));
        using var lifetime = new LifetimeDefinition();
        var value = new ILCodeInterpreter(new Context(knownTypes), new InterpreterStaticMembersHolder(), lifetime.Lifetime, new InterpreterDiagnostics())
          .Execute(instantiation, values);
        var factory = session.TypeUniverse.ValueServices.ValueFactory;
        result = value switch
        {
          null => ICorDebugVoidValue(),
          PrimitiveStackValue primitive => factory.CreatePrimitive(frame, options, primitive.Value).Value,
          NullStackValue => factory.CreateNullReference(frame, options).Value,
          StringStackValue text when allowChangeState => factory.CreateString(frame, options, text.Value).Value,
          _ => null
        };
        return result != null;
      }
      catch (Exception e)
      {
        logger.Trace($"The interpreter did not run {CorMetadataUtil.GetMethodInfo(function, session)}: {e.Message}");
        result = null;
        return false;
      }
    }

    private static ICorDebugValue ICorDebugVoidValue() => SharpGenUtil.ICorDebugVoidValue.Instance;

    /// <summary>The interpreter's value of a primitive, string or null of the debuggee; null for a value of another kind.</summary>
    [CanBeNull]
    private static IInterpreterStackValue ToStackValue([NotNull] ICorDebugValue value, [NotNull] CorDebuggerSession session,
      [NotNull] IInterpreterKnownTypesProvider knownTypes)
    {
      if (value is ICorDebugReferenceValue reference && reference.IsNull())
        return NullStackValue.Instance;
      var real = value.Unwrap();
      if (real is ICorDebugStringValue text && text.GetString(out var s) >= 0)
        return new StringStackValue(s, knownTypes.GetKnownType(ElementType.String));
      var type = real.Type();
      if (real is ICorDebugGenericValue generic && type.IsAtomicConvertibleValue())
        return new PrimitiveStackValue(generic.GetValue(), knownTypes.GetKnownType((ElementType)type));
      return null;
    }

    /// <summary>What the interpreter asks of the debuggee: it is given no arrays of the debuggee, whose elements it would read.</summary>
    private sealed class Context : IInterpreterContext
    {
      public Context([NotNull] IInterpreterKnownTypesProvider knownTypes) => KnownTypesProvider = knownTypes;

      /// <summary>The debugger's own: the CLR debugging API drives only a process of its own bitness.</summary>
      public int PointerSize => IntPtr.Size;

      public IInterpreterKnownTypesProvider KnownTypesProvider { get; }

      public IInterpreterStackValue[] GetSZArrayElements(RealSZArrayBase array, int start, int length, Lifetime lifetime) =>
        throw new InterpreterException("The interpreter reads no arrays of the debuggee");
    }
  }
}
