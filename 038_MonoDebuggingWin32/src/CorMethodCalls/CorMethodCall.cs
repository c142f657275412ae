/*
 * Models a pending debuggee method call (function, type and method generic arguments, argument
 * values) that can be answered by interpreting its IL instead of running it in the target.
 * TryInterpret first reads the IL body, redirecting a virtual or abstract call to the override
 * chosen by the receiver's exact runtime type. It then runs a lightweight interpreter over
 * ICorDebugValue, or a full interpreter for constructors, bodies using newobj, or when the
 * lightweight run needs a target invocation. Each run is bounded by the evaluation timeout, and
 * failures are logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DisabledToInvokeMethods;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.FullInterpreter;
using Mono.Debugging.Win32.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Win32.Evaluation.NewGen.VirtualExecution.FullInterpreter;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.CorMethodCalls
{
  public abstract class CorMethodCall : CorCall, IInterpretableCall, IDisableableMethodCall
  {
    public const string UnknownTypeName = "[Unknown type]";
    protected const string UnknownMethodName = "[Unknown method]";

    /// <summary>
    /// For virtual or abstract methods, element 0 is treated as the receiver whose exact type
    /// selects the override.
    /// </summary>
    protected readonly ICorDebugValue[] Args;
    protected readonly ICorDebugFunction Function;
    protected readonly ICorDebugType[] TypeGenericArgs;
    protected readonly ICorDebugType[] MethodGenericArgs;
    
    [NotNull]
    protected Lazy<MethodSpecification> LazyMethodSpecification { get; }

    [NotNull]
    protected ICorDebugType[] TypeArgs => TypeGenericArgs.Concat(MethodGenericArgs).ToArray();

    private CorDebuggerSession Session => base.Session;

    protected CorMethodCall(CorDebuggerSession corDebuggerSession, ICorDebugFunction corDebugFunction, ICorDebugType[] typeGenericArgs, ICorDebugType[] methodGenericArgs, ICorDebugValue[] args, IThread thread, IValueFetchOptions options, ICorDebugEval eval) : base(corDebuggerSession, thread, options, eval)
    {
      Args = args;
      Function = corDebugFunction;
      TypeGenericArgs = typeGenericArgs;
      MethodGenericArgs = methodGenericArgs;
      // Deferred until GetMethodInfo needs it; TryReadIlMethodBody queries the metadata directly
      // and does not use this value.
      LazyMethodSpecification = new Lazy<MethodSpecification>(() => CorMetadataUtil.GetMethodInfo(Function, Session));
    }

    protected IEnumerable<string> GetTypeNames(ICorDebugType[] type)
    {
      return GetTypeNames(Session, type);
    }

    public static IEnumerable<string> GetTypeNames(CorDebuggerSession session, ICorDebugType[] types)
    {
      // Null entries become UnknownTypeName, so the output has one name per input element.
      return types.Select(t => t != null ? session.GetTypeName(t) : UnknownTypeName);
    }

    protected IEnumerable<string> GetValueTypeNames(ICorDebugValue[] values)
    {
      // Names come from each value's exact runtime type; null values give UnknownTypeName.
      return values.Select(val => val != null ? Session.GetTypeName(val.GetExactType()) : UnknownTypeName);
    }

    [NotNull]
    public static string FormatGenerics([NotNull, ItemNotNull] IEnumerable<string> typeNames)
    {
      var result = typeNames.AggregateString(", ");
      // For example, ["int", "string"] gives "<int, string>", while an empty sequence gives "", so
      // non-generic names get no brackets.
      return result.IsNullOrEmpty() ? "" : StringEx.FormatEx("<{0}>", result);
    }

    [NotNull]
    private static IDictionary<IMetadataTypeParameter, IMetadataType> GetSubstitutionFromType([NotNull] IMetadataType realOwnerType,
      [NotNull] IMetadataClassType ownerTypeByMetadata)
    {
      bool TryGetSubstitutions(IMetadataClassType ownerCandidate, out Dictionary<IMetadataTypeParameter, IMetadataType> substitutions)
      {
        substitutions = null;
        // Candidates are matched by metadata token only, so any instantiation of the same
        // definition counts as a match.
        if (ownerCandidate.Type.Token != ownerTypeByMetadata.Type.Token)
          return false;
        // Parameters and arguments are paired by position.
        substitutions = ownerCandidate.Type.TypeParameters.Zip(
          ownerCandidate.Arguments, (x, y) => (x, y)).ToDictionary(x => x.Item1, x => x.Item2);
        return true;
      }

      // A non-generic owner needs no mapping, and returning here comes before the cast, so
      // realOwnerType need not be a class type in that case.
      if (!ownerTypeByMetadata.Type.TypeParameters.Any())
        return EmptyDictionary<IMetadataTypeParameter, IMetadataType>.InstanceDictionary;

      var ownerType = (IMetadataClassType) realOwnerType;
      if (ownerTypeByMetadata.IsInterface())
      {
        var @interface = ownerType.GetInterfaces().FirstOrDefault(x =>
          x.Type.Token == ownerTypeByMetadata.Type.Token);
        if (TryGetSubstitutions(@interface, out var substitutionsFromInterface))
          return substitutionsFromInterface;
        
      }
      else
      {
        // Walks from the real type up through its base types until one has the owner's token.
        for (IMetadataClassType type = ownerType; type != null; type = type.GetBaseType())
          if (TryGetSubstitutions(type, out var substitutionsFromType))
            return substitutionsFromType;
      }
      // Reached when neither the interface list nor the base chain contains the owner type.
      throw new ArgumentException("realOwnerType doesn't extend ownerTypeByMetadata");
    }

    private bool TryReadIlMethodBody(ICorDebugAppDomain appDomain, out MethodBody methodBody)
    {
      methodBody = null;
      if (Function == null)
        return false;
      var function = Function.NotNull("Function");
      var methInfo = CorMetadataUtil.GetMethodInfo(function, Session);
      if (methInfo == null)
        throw new Exception("method info can't be null");
      // Dispatch depends on the receiver's runtime type; when it differs from the declaring type,
      // the override is looked up with the owner's substitutions and the method generic arguments.
      if (methInfo.Method.IsVirtual || methInfo.Method.IsAbstract)
      {
        var exactType = CorMetadataUtil.GetMetadataType(Args[0].GetExactType(), Session);
        if (!methInfo.OwnerType.IsEqualTo(exactType))
        {
          var resolver = GetSubstitutionFromType(exactType, methInfo.OwnerType);
          var methodArgs = MethodGenericArgs.Select(x => CorMetadataUtil.GetMetadataType(x, Session)).ToArray();
          var lookupVirtualMethod = new MethodInstantiation(methInfo, methodArgs).LookupVirtualMethod(exactType, resolver);
          // When lookup resolves to the same method, the original function is kept.
          if (!lookupVirtualMethod.MethodSpecification.Equals(methInfo))
          {
            var correctType = CorMetadataUtil.ConstructCorType(lookupVirtualMethod.MethodSpecification.OwnerType,
              Session, appDomain);
            // The override is fetched by its token from the module of its owner type, built in the
            // given app domain.
            function =
              CorMetadataUtil.GetCorTypeModule(correctType, Session, appDomain).GetFunctionFromToken(
                lookupVirtualMethod.MethodSpecification.Method.Token.Value);
          }
        }
      }
      // Read failures are logged as warnings and reported as false; the exception for missing
      // method info above lies outside this try and propagates.
      try
      {
        using (Logger.PerformanceCookie("Reading method body"))
        {
          return function.TryReadIlMethodBody(Session, out methodBody);
        }
      } catch (Exception e)
      {
        Logger.Warn(e, ExceptionOrigin.Framework, "Exception occurred while trying to read method body");
        return false;
      }
    }

    /// <summary>
    /// Returns false without interpreting when evaluation must stop on breakpoints, interpretation
    /// is turned off, or no IL body can be read. allowChangeState is passed only to the full
    /// interpreter; invokesNotAllowedByRuntime only affects how a COMException is logged.
    /// </summary>
    public bool TryInterpret(IStackFrame frame, [NotNull] ICorDebugAppDomain appDomain, bool allowChangeState,
      bool invokesNotAllowedByRuntime, out ICorDebugValue returnValue)
    {
      returnValue = null;
      if (ValueFetchOptions.StopOnBreakpoints ||
          !ValueFetchOptions.TryInterpret || !TryReadIlMethodBody(appDomain, out var methodBody))

      {
        return false;
      }

      // This token cancels only the lightweight interpreter; FullInterpreterEntryPoint creates its
      // own timeout source.
      using (var cts = new CancellationTokenSource(ValueFetchOptions.EvaluationTimeout))
      {
        // The context disallows target invocation and turns off nested interpretation.
        var interpreter = new ILCodeInterpreter<ICorDebugValue>(CreateInterpreterContext(frame, token: cts.Token));
        var methodGenericArgTypes = MethodGenericArgs.Select(x => CorMetadataUtil.GetMetadataType(x, Session)).ToArray();
        var typeGenericArgTypes = TypeGenericArgs.Select(x => CorMetadataUtil.GetMetadataType(x, Session)).ToArray();
        
        try
        {
          // Constructors and any body containing newobj go straight to the full interpreter.
          if (methodBody.Method.IsConstructor() || methodBody.Instructions.Any(instr => instr.OpCode == Code.Newobj))
          {
            returnValue = FullInterpreterEntryPoint(frame, methodBody, allowChangeState, typeGenericArgTypes, methodGenericArgTypes);
            return true;
          }
          if (Logger.IsTraceEnabled())
            Logger.Trace($"Interpreting method: {methodBody.Method} with type arguments");
          var value = interpreter.ExecuteInNormalContext(methodBody.Method, methodBody, typeGenericArgTypes, methodGenericArgTypes, Args);
          // A separate context without the token converts the raw result to the declared return
          // type after generic substitution.
          returnValue = CreateInterpreterContext(frame)
            .NormalizeReturnValue(methodBody.Method.Signature.ReturnType,
              methodBody.Method.GetSubstitutionsByMethod(typeGenericArgTypes, methodGenericArgTypes), value);
          return true;
        }
        catch (ExpectedInterpreterException e) when (e.RealException is VerificationException or InvalidProgramException)
        {
          if(Logger.IsTraceEnabled())
            Logger.Trace(e, ExceptionOrigin.Framework, "Verification exception on interpreter attempt");
        }
        catch (InterpreterException e)
        {
          if(Logger.IsTraceEnabled())
            Logger.Trace(e, ExceptionOrigin.Framework, "Interpreter exception");
        }
        catch (TargetInvokeDisabledException)
        {
          try
          {
            returnValue = FullInterpreterEntryPoint(frame, methodBody, allowChangeState, typeGenericArgTypes, methodGenericArgTypes);
            return true;
          }
          catch
          {
          }
          if(Logger.IsTraceEnabled())
            Logger.Trace("Interpreting of the method gets into another method invocation");
        }
        catch (OperationCanceledException e)
        {
          Logger.Warn(e, $"Interpreting of method {methodBody.Method} was timed out");
        }
        catch (Exception e)
        {
          // When the runtime forbids invokes, a COMException is only a warning; any other
          // exception is logged as an error.
          if (invokesNotAllowedByRuntime && e is COMException)
          {
            Logger.Warn(e);
          }
          else
          {
            Logger.Error(e, $"Interpreting of method {methodBody.Method} failed with unexpected exception");
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Copies the fetch options with AllowTargetInvoke set from the parameter and TryInterpret
    /// forced off.
    /// </summary>
    private CorInterpreterContext CreateInterpreterContext(IStackFrame stackFrame, bool allowTargetInvoke = false,
      CancellationToken? token = default)
    {
      var metadataLoader = Session.MetadataStorage.MetadataLoader;
      var evalOptions = ValueFetchOptions.WithOverridden(options =>
      {
        options.AllowTargetInvoke = allowTargetInvoke;
        options.TryInterpret = false;
      });
      return new CorInterpreterContext(stackFrame, evalOptions,
        ClrArithmetic.Instance, null, metadataLoader, Session.ObjectIdManager,
        null, Logger.GetLogger<CorInterpreterContext>(),
        ((CorTypeUniverse) Session.TypeUniverse).ValueServices.ValueFactory, token);
    }

    public static IMetadataType GetReturnType(IMethodBody methodBody, IDictionary<IMetadataTypeParameter, IMetadataType> substitutions, out bool isCtor)
    {
      // A constructor's signature returns void, so for constructors the declaring class type is
      // used as the result type instead.
      isCtor = methodBody.Method.IsConstructor();
      var methodReturnType = isCtor
        ? ((IMetadataTypeMember) methodBody.Method).DeclaringType.ToClassType()
        : methodBody.Method.Signature.ReturnType;
      return methodReturnType.SubstituteGenericArguments(substitutions);
    }
    
    private ICorDebugValue FullInterpreterEntryPoint(IStackFrame stackFrame, IMethodBody methodBody, bool allowChangeState, IMetadataType[] typeGenericArgTypes, IMetadataType[] methodGenericArgTypes)
    {
      // Each argument is wrapped as an interpreter value, keeping Args' order.
      var arguments = Args.Select(x => new CorRuntimeInterpreterValue(x)).ToArray<IInterpreterValue>();
      var substitutions = methodBody.Method.GetSubstitutionsByMethod(typeGenericArgTypes, methodGenericArgTypes);
      var methodReturnType = GetReturnType(methodBody, substitutions, out var isCtor);
      if (isCtor)
      {
        // For a constructor, a new artificial object of the declaring type is prepended as the
        // instance argument, giving [newObject, arg0, arg1, …].
        arguments = new IInterpreterValue[] {new ArtificialObjectInterpreterValue(methodReturnType, true)}.Concat(arguments).ToArray();
      }
      var context = CreateInterpreterContext(stackFrame);
      using var termination = new CancellationTokenSource(ValueFetchOptions.EvaluationTimeout);
      // Target invocation stays disabled here too; allowChangeState decides whether interpreted
      // code may change state.
      var ctx = new FullInterpreterContext(Session, context, methodBody, arguments, ValueFetchOptions.WithOverridden(x =>
      {
        x.AllowTargetInvoke = false;
      }), allowChangeState, Logger.GetLogger<FullInterpreterContext>(), termination.Token);
      IInterpreterValue result = new ILCodeInterpreter<IInterpreterValue>(ctx).ExecuteInNormalContext(
        methodBody.Method, methodBody, typeGenericArgTypes, methodGenericArgTypes, arguments);

      if (isCtor)
        result = arguments.First();
      // Converts the interpreter value back to a debuggee value under the method's substitutions.
      return ctx.ToRuntimeValue(stackFrame, result, substitutions);
    }

    #region IInterpretableCall Members

    public bool TryInterpreterNoChangeState(IStackFrame frame, ICorDebugAppDomain domain, out ICorDebugValue result)
    {
      // State changes are not allowed, and runtime COMExceptions are logged only as warnings.
      return TryInterpret(frame, domain, false, true, out result);
    }

    public bool TryInterpretNoRuntimeInvokes(IStackFrame frame, ICorDebugAppDomain domain, out ICorDebugValue result)
    {
      // State changes are allowed, and a COMException is logged as an error.
      return TryInterpret(frame, domain, true, false, out result);
    }
    
    /// <summary>
    /// Caches the description built by GetMethodInfo.
    /// </summary>
    private DisabledToInvokeMethodInfo? myDisabledMethodInfo;
    
    /// <summary>
    /// Built once from the lazily resolved method and owner type, converted to their lightweight
    /// metadata form.
    /// </summary>
    public DisabledToInvokeMethodInfo GetMethodInfo() =>
      myDisabledMethodInfo ??= new DisabledToInvokeMethodInfo(
        global::MetadataLite.JetMetadataLite.JetMetadataToLite.ToLite(
          LazyMethodSpecification.Value.Method,
          LazyMethodSpecification.Value.OwnerType));
    
    #endregion 
  }
}
