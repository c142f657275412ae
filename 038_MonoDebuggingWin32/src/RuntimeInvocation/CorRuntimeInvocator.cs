/*
 * Performs a debugger-side call of an already resolved method. RuntimeInvoke turns the resolution
 * result into ICorDebug types for the owner type, its module and the generic arguments, and
 * adjusts the receiver between boxed and unboxed form. It then fills one argument array in three
 * passes that must run in order: CopyInvocationArguments places the supplied arguments and packs
 * any params tail, CreateDefaultParameters fills the remaining slots from parameter defaults, and
 * ConvertInvocationArguments converts every slot to its parameter type. The call itself is
 * deferred to a loader closure, which runs it through the session only when the returned value is
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.CorMethodCalls;
using Mono.Debugging.Win32.OverloadResolution;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;
using Mono.Debugging.Win32.Values;
using MetadataLite.API;
using MetadataLite.JetMetadataLite;
using MetadataLite.Services;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.RuntimeInvocation;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorRuntimeInvocator : RuntimeInvocator<ICorValue>
{
  private readonly CorDebuggerSession myDebuggerSession;
  private readonly IValueFactory<ICorValue> myFactory;
  /// <summary>
  /// Substitutes type parameters into parameter types, both for conversion targets and for typed
  /// null defaults.
  /// </summary>
  private readonly CorDebuggerEntityProperties entityProperties;
  /// <summary>
  /// Used only when building the params array.
  /// </summary>
  private readonly IValueRoleFactory<ICorValue> myRoleFactory;

  public CorRuntimeInvocator(
    CorDebuggerSession               session,
    IValueFactory<ICorValue>         factory,
    CorDebuggerEntityProperties      entityProperties,
    ILogger                          logger,
    IDebuggerMethodResolver          resolver,
    IValueMetadataProvider<ICorValue> valueMetadataProvider,
    IValueRoleFactory<ICorValue> roleFactory
  ) : base(resolver, valueMetadataProvider, logger)
  {
    myDebuggerSession = session;
    myFactory = factory;
    this.entityProperties = entityProperties;
    myRoleFactory         = roleFactory;
  }

  /// <summary>
  /// Throws InvalidOperationException if resolution failed. Boxing and argument conversion happen
  /// here, but the target method runs only when the returned value is loaded.
  /// </summary>
  public override InvocationResult<ICorValue> RuntimeInvoke(
    IStackFrame           stackFrame,
    IValueFetchOptions    options,
    InvocationInfo<ICorValue> invocationInfo)
  {
    // One eval object is shared by boxing, argument conversion and the final call.
    var eval        = stackFrame.CreateEval();
    var result      = (ResolutionResult<IMetadataType, IMetadataMethod>)invocationInfo.ResolutionResult;
    if (!result.IsSuccess())
    {
      throw new InvalidOperationException("Invalid resolution result");
    }

    var selectedMethod     = result.SelectedCandidate;
    var currentTypeMethod  = selectedMethod.Method;
    // The owner type is built in the frame's app domain, and its module later resolves the method
    // token into a function.
    var currentType        = CorMetadataUtil.ConstructCorType(
      selectedMethod.OwnerType, myDebuggerSession,
      ((CorFramePhysicalAdapter)stackFrame.ToInternal().PhysicalAdapter).AppDomain);
    var currentModule      = CorMetadataUtil.GetCorTypeModule(currentType, myDebuggerSession, stackFrame.GetCorAppDomain());
    // Holds only the type's own generic arguments. Method type arguments are built separately
    // below, and both sets are passed to the call.
    var typeGenericArguments   = currentType.TypeParametersOnlyObject();
    var metadataTypeGenericArguments = CorMetadataUtil.ConstructMetadataTypes(typeGenericArguments, myDebuggerSession);
    var corMethodGenericArguments = CorMetadataUtil.ConstructCorTypes(
      result.MethodTypeArguments, [], [], stackFrame, myDebuggerSession);

    // Set only when a struct receiver is boxed for a virtual call, so the callee's changes to the
    // box can be copied back after the call.
    ICorValue? thisValueCopy = null;
    var target = invocationInfo.This;
    if (target != null)
    {
      // For a struct owner, a virtual method is called on a box, so a plain value is boxed. A
      // non-virtual method takes the value itself, so a reference is unwrapped.
      if (selectedMethod.OwnerType.IsValueType())
      {
        if (selectedMethod.Method.IsVirtual && !target.Value.Is<ICorDebugReferenceValue>())
        {
          thisValueCopy = target;
          target        = CorValueUtil.Box(target, stackFrame, myDebuggerSession, eval, options);
        }
        else if (!selectedMethod.Method.IsVirtual && target.Value.Is<ICorDebugReferenceValue>())
        {
          target = SimpleCorValue.Create(target.Value.Unwrap());
        }
      }
      else if (!target.Value.Is<ICorDebugReferenceValue>())
      {
        target = CorValueUtil.Box(target, stackFrame, myDebuggerSession, eval, options);
      }
    }

    var parameters = currentTypeMethod.Parameters;
    // Has the same indices as parameters and argValues, with type and method type parameters
    // substituted.
    var parameterTypes = parameters.Select(parameter => entityProperties
      .SubstituteAllTypeParameters(result.SelectedCandidate, parameter.Type, result.MethodTypeArguments))
      .ToArray();
    // argValues has one slot per parameter. Slots past the supplied arguments stay null until
    // CreateDefaultParameters fills them, and ConvertInvocationArguments reads every slot.
    var argValues = CopyInvocationArguments(
      stackFrame, eval, options, invocationInfo, parameters, typeGenericArguments, corMethodGenericArguments);

    CreateDefaultParameters(stackFrame, options, invocationInfo, argValues, parameters, result, parameterTypes);

    ConvertInvocationArguments(
      stackFrame, eval, options, parameterTypes, metadataTypeGenericArguments, argValues, parameters, result);

    // Only wraps the loader; nothing is invoked at this point.
    var valueResult = CorValue.Create(LoadValue());
    return new InvocationResult<ICorValue>(valueResult);

    CorValue.ValueLoader LoadValue() => () =>
    {
      var function = currentModule.GetFunctionFromToken(currentTypeMethod.Token.Value);
      var corValues = new ICorDebugValue[argValues.Length];
      for (var i = 0; i < corValues.Length; i++)
      {
        corValues[i] = argValues[i].Value;
      }

      // A constructor call gets no receiver and no method type arguments. An ordinary call
      // prepends the receiver when there is one, so an instance method with two arguments receives
      // three values.
      var call = function.IsCtorCall(myDebuggerSession)
        ? new CorParameterizedConstructorMethodCall(
          myDebuggerSession, function, typeGenericArguments, corValues, stackFrame.CallStack.Thread, options, eval)
        : new CorParameterizedMethodCall(
          myDebuggerSession, function,
          typeGenericArguments,
          corMethodGenericArguments,
          target?.Value == null ? corValues : [target.Value, .. corValues], stackFrame.CallStack.Thread, options, eval
        );
      var invokeResult = myDebuggerSession.RuntimeInvoke(stackFrame, call, options);
      if (thisValueCopy is not null)
      {
        // Copies the box's contents back into the original struct value, so mutations made by the
        // virtual call stay visible to the caller.
        target!.Value.Unwrap().CopyTo(thisValueCopy.Value, false);
      }
      return invokeResult;
    };
  }

  /// <summary>
  /// Starts at the first slot the caller didn't supply. Example: for (a, b = 5, params c) invoked
  /// with one argument, slot 1 gets 5 and slot 2 is skipped, because it already holds the params
  /// array.
  /// </summary>
  private void CreateDefaultParameters(
    IStackFrame                                                           stackFrame,
    IValueFetchOptions                                                    options,
    InvocationInfo<ICorValue>                                                invocationInfo,
    ICorValue[]                                                         argValues,
    IMetadataParameter[]                                                  parameters,
    ResolutionResult<IMetadataType, IMetadataMethod>                     resolutionResult,
    IMetadataType[]                                                     parameterTypes)
  {
    for (var i = invocationInfo.Arguments.Count; i < argValues.Length; i++)
    {
      if (invocationInfo.ParamsInvocation && i == argValues.Length - 1)
      {
        continue;
      }
      var parameter    = parameters[i];
      // Every unsupplied, non-params parameter must have a default, or the whole invocation fails.
      if (!parameter.HasDefaultValue)
      {
        throw new InvalidOperationException("Supplied count of arguments is less than method parameter count");
      }
      var defaultValue = parameter.GetDefaultValue();

      ICorValue value;
      // A null default carries no runtime type, so the value is typed from the substituted
      // parameter type.
      if (defaultValue == null)
      {
        var type = entityProperties.SubstituteAllTypeParameters(
          resolutionResult.SelectedCandidate, parameterTypes[i], resolutionResult.MethodTypeArguments);
        value = myFactory.CreateSimple(stackFrame, options, null, type.ToLite());
      }
      else
      {
        value = myFactory.CreateSimple(stackFrame, options, defaultValue);
      }

      argValues[i] = value;
    }
  }

  /// <summary>
  /// Each slot first goes through the general conversion and then through numeric widening. It
  /// relies on every slot being non-null by now.
  /// </summary>
  private void ConvertInvocationArguments(
    IStackFrame                                         stackFrame,
    ICorDebugEval                                       eval,
    IValueFetchOptions                                  options,
    IMetadataType[]                                     parameterTypes,
    IMetadataType[]                                     metadataTypeGenericArguments,
    ICorValue[]                                       argValues,
    IMetadataParameter[]                                parameters,
    ResolutionResult<IMetadataType, IMetadataMethod> resolutionResult)
  {
    for (var i = 0; i < parameters.Length; i++)
    {
      var copiedArg           = argValues[i];
      var pType               = parameterTypes[i];
      copiedArg = CorValueUtil.ConvertArgIfNeeded(
        copiedArg, eval, pType, metadataTypeGenericArguments, resolutionResult.MethodTypeArguments, stackFrame, options);
      copiedArg = ConvertNumericArgIfNeeded(stackFrame, copiedArg, pType);
      argValues[i] = copiedArg;
    }
  }

  /// <summary>
  /// Without params, arguments go to their own positions. With params, the first parameters.Length
  /// - 1 arguments are positional and the rest go into one array. Example: (x, params int[] r) with
  /// four arguments puts argument 0 in slot 0 and a 3-element array (arguments 1 to 3) in slot 1.
  /// With one argument, the array length is Math.Max(0, 0), so it is empty.
  /// </summary>
  private ICorValue[] CopyInvocationArguments(
    IStackFrame                     stackFrame,
    ICorDebugEval                   eval,
    IValueFetchOptions              valueFetchOptions,
    InvocationInfo<ICorValue>      invocationInfo,
    IMetadataParameter[]            parameters,
    ICorDebugType[]                 typeGenericArguments,
    ICorDebugType[]                 methodGenericArguments)
  {
    var argValues       = new ICorValue[parameters.Length];

    if (!invocationInfo.ParamsInvocation)
    {
      for (var i = 0; i < invocationInfo.Arguments.Count; i++)
      {
        argValues[i] = invocationInfo.Arguments[i];
      }
      return argValues;
    }

    for (var i = 0; i < Math.Min(invocationInfo.Arguments.Count, parameters.Length - 1); i++)
    {
      argValues[i] = invocationInfo.Arguments[i];
    }
    var paramsArgument             = new ICorValue[Math.Max(0, invocationInfo.Arguments.Count - parameters.Length + 1)];
    for (var i = parameters.Length - 1; i < invocationInfo.Arguments.Count; i++)
    {
      paramsArgument[i - parameters.Length + 1] = invocationInfo.Arguments[i];
    }

    // The element type is built using both the type's and the method's generic arguments, so a
    // params T[] resolves to a concrete element type.
    var paramsArrayElementType = parameters[^1].Type is IMetadataArrayType arrayType
      ? CorMetadataUtil.ConstructCorType(
          arrayType.ElementType, typeGenericArguments, methodGenericArguments, myDebuggerSession, stackFrame.GetCorAppDomain())
      : null;

    // If the last parameter isn't an array, a warning is logged and a null reference of that type
    // is passed. Any collected extra arguments are dropped.
    if (paramsArrayElementType == null)
    {
      var invokedMethodName = ((ResolutionResult<IMetadataType, IMetadataMethod>)invocationInfo.ResolutionResult)
        .SelectedCandidate.Method.Name;
      var actualType = parameters[^1].Type.FullName;
      this.Logger.Warn("Type of last parameter of method '" + invokedMethodName + "' with params is not an array: actual type is '" + actualType + "'");
      argValues[^1] = myFactory.CreateNullReference(stackFrame, valueFetchOptions, parameters[^1].Type.ToLite());
    }
    else
    {
      var appDomain = stackFrame.GetAppDomainId();
      // The element type is reified in the frame's app domain before the array is created with the
      // collected elements.
      var reifiedType = myDebuggerSession.TypeUniverse.GetReifiedType(
        appDomain, CorMetadataUtil.GetMetadataType(paramsArrayElementType, myDebuggerSession).ToLite());
      argValues[^1] = myFactory.CreateArray(
        stackFrame, valueFetchOptions, myRoleFactory, reifiedType.MetadataType, paramsArgument);
    }

    return argValues;
  }


  /// <summary>
  /// Returns the argument unchanged unless the types differ, the parameter type has type info, an
  /// implicit numeric conversion exists, both element types are atomic-convertible and the value
  /// exposes ICorDebugGenericValue. Only then is the raw value converted with ClrArithmetic.Conv,
  /// so an int 3 passed to a long parameter becomes a new primitive long 3.
  /// </summary>
  public static ICorValue ConvertNumericArgIfNeeded(IStackFrame stackFrame, ICorValue argument, IMetadataType parameterType)
  {
    var adapter              = (CorDebuggerSession)stackFrame.DebuggerSession;
    var argType              = argument.Value.GetExactType();
    var argMetadataType      = CorMetadataUtil.GetMetadataType(argType, (CorDebuggerSession)stackFrame.DebuggerSession);
    if (argMetadataType.IsEqualTo(parameterType))
    {
      return argument;
    }

    if (MetadataUtil.GetTypeInfoForMetadataType(parameterType) == null)
    {
      return argument;
    }

    if (!argMetadataType.IsImplicitNumericConvertibleTo(parameterType))
    {
      return argument;
    }

    var conv = parameterType.ToElementType();
    if (CorValueUtil.IsAtomicConvertibleValue(conv) && CorValueUtil.IsAtomicConvertibleValue(argument.Value.Type()))
    {
      var genericValue = argument.Value.Unwrap().QI<ICorDebugGenericValue>();
      if (genericValue is not null)
      {
        var value = genericValue.GetValue();

        var evaluator = ClrArithmetic.Instance;
        var conversion = evaluator.Conv(value, conv);
        var valueCreated = ((CorTypeUniverse)adapter.TypeUniverse).ValueServices.ValueFactory.CreatePrimitive(
          stackFrame, adapter.EvaluationOptions, conversion).Value;
        return SimpleCorValue.Create(valueCreated!);
      }
    }

    return argument;
  }
}
