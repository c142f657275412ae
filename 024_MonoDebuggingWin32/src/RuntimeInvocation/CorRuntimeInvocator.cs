/*
 * Invokes a resolved method in the debuggee through the Cor debugging API, or evaluates it with
 * the interpreter instead. RuntimeInvoke builds the owner type and the generic arguments from the
 * stack frame and the argument values. It then passes one argument array through three steps in
 * fixed order: CopyInvocationArguments sizes it to the parameter count and packs params arguments
 * into an array, CreateDefaultParameters fills the trailing gaps with default values, and
 * ConvertInvocationArguments adapts each value to its parameter type. The finished arguments go
 * either to the interpreter or into a deferred target call. A static flag, shared by all
 * instances, records that the current culture has been warmed up before exception-related methods
 * are interpreted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.CallStacks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Metadata.Runtime;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.CorMethodCalls;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.Frames;

using Mono.Debugging.Win32.OverloadResolution;
using Mono.Debugging.Win32.Metadata;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Values;
using SharpGen.Runtime;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueRoles;


namespace Mono.Debugging.Win32.RuntimeInvocation
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorRuntimeInvocator : RuntimeInvocator<ICorValue>
  {
    private readonly CorDebuggerSession mySession;
    private readonly IValueFactory<ICorValue> myValueFactory;
    private readonly CorDebuggerEntityProperties myEntityProperties;
    /// <summary>
    /// Used only when CopyInvocationArguments builds the params array with CreateArray.
    /// </summary>
    private IValueRoleFactory<ICorValue> myValueRoleFactory;

    public CorRuntimeInvocator(CorDebuggerSession session, IValueFactory<ICorValue> factory,
      CorDebuggerEntityProperties entityProperties, ILogger logger, IDebuggerMethodResolver resolver,
      IValueMetadataProvider<ICorValue> valueMetadataProvider, IValueRoleFactory<ICorValue> roleFactory) : base(resolver,
      valueMetadataProvider, logger)
    {
      mySession = session;
      myValueFactory = factory;
      myEntityProperties = entityProperties;
      myValueRoleFactory = roleFactory;
    }

    /// <summary>
    /// Throws InvalidOperationException if overload resolution did not succeed, and
    /// TargetInvokeDisabledException if interpretation is required but fails. An interpreted result
    /// is computed here, while a target call runs only when the returned value is requested.
    /// </summary>
    public override InvocationResult<ICorValue> RuntimeInvoke(IStackFrame stackFrame, IValueFetchOptions options,
      InvocationInfo<ICorValue> invocationInfo)
    {
      var eval = stackFrame.CreateEval();

      var resolutionResult = (ResolutionResult<IMetadataType, IMetadataMethod>) invocationInfo.ResolutionResult;
      if (!resolutionResult.IsSuccess())
        throw new InvalidOperationException("Invalid resolution result");

      var selectedCandidate = resolutionResult.SelectedCandidate;
      var functionMethod = selectedCandidate.Method;

      var moduleInfo = ((CorModuleInfo) stackFrame.ToInternal().ModuleInfo)
        .NotNull("Module of the stack we evaluate on is expected to be not null");
      var corModule = moduleInfo.Module;

      // Generic type arguments are taken from the runtime values of this (first, when present) and
      // of the arguments, so the owner type is instantiated from the actual values and not only
      // from the declared signature.
      var typeArguments = CorTypeParametersVisitorUtil.ExtractTypes(mySession,
        (invocationInfo.This != null ? invocationInfo.Arguments.Prepend(invocationInfo.This) : invocationInfo.Arguments)
        .Select(x => x.Value));

      var ownerType = CorMetadataUtil.ConstructCorType(
        selectedCandidate.OwnerType,
        mySession,
        ((CorFramePhysicalAdapter) stackFrame.ToInternal().PhysicalAdapter).AppDomain,
        Array.Empty<ICorDebugType>(),
        Array.Empty<ICorDebugType>(),
        corModule,
        null,
        typeArguments);

      var module = ownerType.GetCorTypeModule(mySession, stackFrame.GetCorAppDomain());
      var typeGenericArguments = ownerType.TypeParametersOnlyObject();
      var metadataTypeGenericArguments = typeGenericArguments.ConstructMetadataTypes(mySession);
      var corMethodGenericArguments =
        resolutionResult.MethodTypeArguments.ConstructCorTypes(Array.Empty<ICorDebugType>(), Array.Empty<ICorDebugType>(), stackFrame, mySession);

      var parameters = functionMethod.Parameters;
      // Each parameter type gets the selected candidate's class and method type parameters
      // substituted, so a parameter of type T in a method called with T=int becomes int. These
      // types drive both default value creation and conversion.
      var parameterTypes = parameters
        .Select(parameter =>
          myEntityProperties.SubstituteAllTypeParameters(resolutionResult.SelectedCandidate, parameter.Type,
            resolutionResult.MethodTypeArguments)).ToArray();
      // Order matters: defaults are written only into the slots the copy left empty, and
      // conversion runs over every parameter slot, so it must see the completed array.
      var argValues = CopyInvocationArguments(stackFrame, options, invocationInfo, parameters,
        typeGenericArguments,
        corMethodGenericArguments);
      CreateDefaultParameters(stackFrame, options, invocationInfo, argValues, parameters, resolutionResult,
        parameterTypes);
      ConvertInvocationArguments(stackFrame, eval, options, parameterTypes, metadataTypeGenericArguments, argValues,
        parameters, resolutionResult);


      // A compiler-generated getter is tried in the interpreter when auto-property interpretation
      // is enabled, but may still fall back to a real call. When target invocation is disallowed
      // and interpretation is requested, the interpreter is the only route.
      var isCompilerGeneratedGetter = options.InterpretAutoProperties &&
        functionMethod.IsPropertyGetter() &&
        functionMethod.HasCustomAttribute("System.Runtime.CompilerServices.CompilerGeneratedAttribute");
      var isShouldBeInterpreted = !options.AllowTargetInvoke && options.TryInterpret;

      var argThis = invocationInfo.This;
      // The interpreter takes this as the first element of a flat array. The same array is later
      // passed to the target call, where index 0 may be replaced by a boxed copy.
      var argsThis = argThis == null
        ? argValues.Select(x => x.Value).ToArray()
        : new[] { argThis.Value }.Concat(argValues.Select(x => x.Value)).ToArray();
      if (isShouldBeInterpreted || isCompilerGeneratedGetter)
      {
        WarmUpCurrentCultureIfNeeded(stackFrame, options, functionMethod);

        if (InterpretUtils.TryInterpret(stackFrame, module.GetFunctionFromToken(functionMethod.Token.Value), argsThis,
          corMethodGenericArguments, typeGenericArguments, options, false, Logger, out var result))
          return new InvocationResult<ICorValue>(CorValue.Create(() => result));

        // Reached only when interpretation failed; without target invocation there is no other
        // route, while the auto-property case continues to a real call below.
        if (isShouldBeInterpreted)
          throw new TargetInvokeDisabledException(null);
      }

      var func = module.GetFunctionFromToken(functionMethod.Token.Value);
      var isCtorCall = func.IsCtorCall(mySession);

      if (argThis != null && !isCtorCall && argThis.Value.Type().NeedsBoxingBeforeFunctionCall())
      {
        // only ".ctor"-calls on value types support unboxed "this"
        argsThis[0] = CorValueUtil.Box(argThis, stackFrame, mySession, eval, options).Value;
      }

      // The call is wrapped in a factory, so the eval runs through mySession.RuntimeInvoke only
      // when the value is requested. Constructors use a call type that receives no method generic
      // arguments.
      return new InvocationResult<ICorValue>(CorValue.Create(() =>
      {
        var methodCall = isCtorCall
          ? (CorParameterizedMethodCall) new CorParameterizedConstructorMethodCall(mySession, func, typeGenericArguments,
            argsThis, stackFrame.CallStack.Thread, options, eval)
          : new CorParameterizedMethodCall(mySession, func, typeGenericArguments, corMethodGenericArguments, argsThis,
            stackFrame.CallStack.Thread, options, eval);
        return mySession.RuntimeInvoke(stackFrame, methodCall, options);
      }));
    }

    /// <summary>
    /// Static, so the warm-up is done at most once across all invocator instances; it is set even
    /// when the warm-up throws.
    /// </summary>
    private static bool ourWarmedUpCurrentCulture;

    /// <summary>
    /// Runs only for exception-related methods; other methods return before the flag is set, so a
    /// later call can still perform the warm-up. It reads the CultureInfo static field
    /// s_userDefaultCulture through the Cor API. If that read returns a nonzero HRESULT or yields a
    /// null reference, it evaluates the static CurrentCulture property with full invokes allowed.
    /// Exceptions pass through Logger.CatchWarn.
    /// </summary>
    private void WarmUpCurrentCultureIfNeeded(IStackFrame stackFrame, IValueFetchOptions options, IMetadataMethod method)
    {
      if (ourWarmedUpCurrentCulture)
        return;

      Logger.CatchWarn(() =>
      {
        if (!method.IsExceptionRelatedMethod())
          return;

        try
        {
          var cultureInfoType = (JetMetadataTypeLite)mySession.TypeUniverse.GetTypeByFullName(stackFrame,
            "System.Globalization.CultureInfo").NotNull(
            "session.TypeUniverse.GetTypeByFullName(stackFrame, \"System.Globalization.CultureInfo\")");
          var tokenValue = ((IMetadataClassType) cultureInfoType.MetadataType).Type.GetMemberInfos().Single(x => x.Name == "s_userDefaultCulture")
            .Token;
          var reifiedType = mySession.TypeUniverse.GetReifiedType(stackFrame.GetAppDomainId(), cultureInfoType);
          // Falls back to the active frame of the session's active thread when the stack frame has
          // no Cor debug frame.
          var corDebugFrame = stackFrame.CorFrame().GetCorDebugFrame() ?? ((DebuggerThread<ICorThread>)mySession.ActiveThread).Thread.CorDebugThread.GetActiveFrame().NotNull(
            "stackFrame.CorFrame().GetCorDebugFrame() ?? ((DebuggerThread<ICorThread>)session.ActiveThread).Thread.CorDebugThread.GetActiveFrame()");
          var result =
            ((CorReifiedType) reifiedType).CorType.GetStaticFieldValue(tokenValue.Value,
              corDebugFrame, out var value);
          // The || short-circuits, so the returned value is inspected only when the field read
          // succeeded.
          if (result != 0 || value.QI<ICorDebugReferenceValue>().NotNull("value.QI<ICorDebugReferenceValue>()").IsNull())
          {
            reifiedType.GetStaticProperties(stackFrame, p => p.Name == "CurrentCulture")
              .Single().GetPrimaryRole(options.AllowFullInvokes(true));
          }
        }
        finally
        {
          // In finally, so a failing lookup (for example Single finding no matching field) is not
          // retried on every later invocation.
          ourWarmedUpCurrentCulture = true;
        }
      });
    }


    /// <summary>
    /// Fills the slots from Arguments.Count up to the parameter count with default values. For
    /// example, M(int a, string b = "x", int c = 0) called with one argument gets "x" in slot 1 and
    /// 0 in slot 2. In a params invocation the last slot already holds the packed array and is
    /// skipped. A parameter without a default throws InvalidOperationException.
    /// </summary>
    private void CreateDefaultParameters(IStackFrame stackFrame, IValueFetchOptions options,
      InvocationInfo<ICorValue> invocationInfo, ICorValue[] argValues, IMetadataParameter[] parameters,
      ResolutionResult<IMetadataType, IMetadataMethod> resolutionResult,
      IMetadataType[] parameterTypes)
    {
      for (var i = invocationInfo.Arguments.Count; i < argValues.Length; i++)
      {
        if (invocationInfo.ParamsInvocation && i == argValues.Length - 1)
          continue;
        var p = parameters[i];
        if (!p.HasDefaultValue)
          throw new InvalidOperationException("Supplied count of arguments is less than method parameter count");

        var defaultValue = p.GetDefaultValue();
        ICorValue defaultArg;
        // A null default has no type of its own, so the value is created from the substituted
        // parameter type. A non-null constant carries its type and is passed with none.
        if (defaultValue == null)
        {
          // in case the resolution is imprecise the the parameter can be instantiated to the different type than expected value
          // e.g. in the case of IEnumerable.Cast<T>(). Here the parameter can be the instantiation IEnumerator<T> of the
          // GetEnumerator() method, but IEnumerator may for some reason be absent from the value types collected by
          // the value resolution
          var parameterType = myEntityProperties.SubstituteAllTypeParameters(resolutionResult.SelectedCandidate,
            parameterTypes[i],
            resolutionResult.MethodTypeArguments);
          defaultArg = myValueFactory.CreateSimple(stackFrame, options, null, parameterType.ToLite());
        }
        else
        {
          defaultArg = myValueFactory.CreateSimple(stackFrame, options, defaultValue, null as IMetadataTypeLite);
        }

        argValues[i] = defaultArg;
      }
    }

    /// <summary>
    /// Runs two conversions per parameter in sequence, writing the result back in place: the
    /// general ConvertArgIfNeeded with the class and method generic arguments, then the numeric
    /// widening of ConvertNumericArgIfNeeded on its output. Every slot must be filled before this
    /// runs.
    /// </summary>
    private static void ConvertInvocationArguments(IStackFrame stackFrame, ICorDebugEval eval,
      IValueFetchOptions options, IMetadataType[] parameterTypes,
      IMetadataType[] metadataTypeGenericArguments,
      ICorValue[] argValues, IMetadataParameter[] parameters,
      ResolutionResult<IMetadataType, IMetadataMethod> resolutionResult)
    {
      for (var i = 0; i < parameters.Length; i++)
      {
        var arg = argValues[i];
        var parameterType = parameterTypes[i];
        arg = CorValueUtil.ConvertArgIfNeeded(arg, eval, parameterType, metadataTypeGenericArguments,
          resolutionResult.MethodTypeArguments, stackFrame, options);
        arg = ConvertNumericArgIfNeeded(stackFrame, arg, parameterType);
        argValues[i] = arg;
      }
    }

    /// <summary>
    /// Returns one slot per parameter. Without params, arguments are copied by position, and
    /// remaining slots stay null for CreateDefaultParameters. With params, the leading arguments
    /// fill all but the last slot, and the rest are packed for the last parameter. With three
    /// parameters and five arguments, arguments 0 and 1 are copied and arguments 2 to 4 become a
    /// three-element array. With one argument the packed array is empty.
    /// </summary>
    private ICorValue[] CopyInvocationArguments(IStackFrame stackFrame, IValueFetchOptions valueFetchOptions,
      InvocationInfo<ICorValue> invocationInfo,
      IMetadataParameter[] parameters,
      ICorDebugType[] typeGenericArguments,
      ICorDebugType[] methodGenericArguments)
    {
      var argValues = new ICorValue[parameters.Length];
      if (!invocationInfo.ParamsInvocation)
      {
        for (int i = 0; i < invocationInfo.Arguments.Count; i++)
        {
          argValues[i] = invocationInfo.Arguments[i];
        }

        return argValues;
      }

      for (int i = 0; i < Math.Min(invocationInfo.Arguments.Count, parameters.Length - 1); i++)
      {
        argValues[i] = invocationInfo.Arguments[i];
      }

      var lastArguments = new ICorValue[Math.Max(0, invocationInfo.Arguments.Count - (parameters.Length - 1))];
      for (int i = parameters.Length - 1; i < invocationInfo.Arguments.Count; i++)
      {
        lastArguments[i - parameters.Length + 1] = invocationInfo.Arguments[i];
      }

      // The element type is built with the class and method generic arguments, so a params T[]
      // yields an array of the instantiated T. It is reified in the frame's app domain before the
      // array is created.
      var arrayType = parameters[parameters.Length - 1].Type as IMetadataArrayType;
      var elementCorType = arrayType
        ?.ElementType.ConstructCorType(typeGenericArguments, methodGenericArguments, mySession, stackFrame.GetCorAppDomain(),
          stackFrame.GetCorModule());

      // If the last parameter is not an array type, a warning is logged and a null reference of
      // that parameter type is passed instead of the packed arguments.
      if (elementCorType == null)
      {
        var functionName = ((ResolutionResult<IMetadataType, IMetadataMethod>) invocationInfo.ResolutionResult)
                            .SelectedCandidate.Method.Name;
        var actualParameterName = parameters[parameters.Length - 1].Type.FullName;
        Logger.Warn($"Type of last parameter of method '{functionName}' with params is not an array: actual type is '{actualParameterName}'");
        argValues[argValues.Length - 1] = myValueFactory.CreateNullReference(stackFrame, valueFetchOptions, parameters[parameters.Length - 1].Type.ToLite());
        return argValues;
      }

      var elementMetadataType = CorMetadataUtil.GetMetadataType(elementCorType, mySession);

      var typeUniverse = mySession.TypeUniverse;
      var reifiedType = typeUniverse.GetReifiedType(stackFrame.GetAppDomainId(), elementMetadataType.ToLite());

      argValues[argValues.Length - 1] = myValueFactory.CreateArray(stackFrame, valueFetchOptions, myValueRoleFactory,
        reifiedType.MetadataType, lastArguments);
      return argValues;
    }

    /// <summary>
    /// Widens a primitive argument when IsImplicitNumericConvertibleTo allows it; for example, an
    /// int 5 passed for a long parameter becomes a long 5. Otherwise the argument is returned
    /// unchanged: when the types are equal, the parameter type has no type info, no implicit
    /// numeric conversion exists, either side is not atomic convertible, or the unwrapped value is
    /// not a generic value.
    /// </summary>
    public static ICorValue ConvertNumericArgIfNeeded(IStackFrame stackFrame, ICorValue argument,
      IMetadataType parameterType)
    {
      var session = (CorDebuggerSession) stackFrame.DebuggerSession;
      var argumentType = CorMetadataUtil.GetMetadataType(argument.Value.GetExactType(), (CorDebuggerSession) stackFrame.DebuggerSession);
      if (argumentType.IsEqualTo(parameterType))
        return argument;
      if (parameterType.GetTypeInfoForMetadataType() == null)
        return argument;
      if (!argumentType.IsImplicitNumericConvertibleTo(parameterType))
        return argument;
      var parameterElementType = parameterType.ToElementType();
      if (parameterElementType.IsAtomicConvertibleValue() &&
          argument.Value.Type().IsAtomicConvertibleValue())
      {
        var genericValue = argument.Value
          .Unwrap()
          .QI<ICorDebugGenericValue>();
        if (genericValue != null)
        {
          // The raw value is converted to the parameter's element type, and a new primitive value
          // is created from the result.
          var converted = ClrArithmetic.Instance.Conv(genericValue.GetValue(), parameterElementType);
          return SimpleCorValue.Create(session.TypeUniverse.ValueServices.ValueFactory.CreatePrimitive(stackFrame,
            session.EvaluationOptions, converted).Value);
        }
      }

      return argument;
    }
  }
}
