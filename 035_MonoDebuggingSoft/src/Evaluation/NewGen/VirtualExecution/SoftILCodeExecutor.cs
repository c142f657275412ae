/*
 * Runs IL method bodies for the Mono soft debugger by building an ILCodeInterpreter over a
 * SoftInterpreterContext bound to the given stack frame and evaluation options. ExecuteMethod
 * chooses between a method-context run and a type-context run based on the runtime type of the
 * execution data. Both runs share the injected session services held in the fields. For a
 * method-context run, the count of local variables is read from the context method's body in the
 * module's PE image before the interpreter is built. A null interpreter result is replaced by the
 * void value of the frame's domain.
 */
namespace Mono.Debugging.Soft.Evaluation.NewGen.VirtualExecution
{
  using System;
  using JetBrains.Metadata.Access;
  using JetBrains.Util;
  using Mono.Debugger.Soft;
  using Mono.Debugging.Autofac;
  using Mono.Debugging.Client.CallStacks;
  using Mono.Debugging.Client.DebuggerOptions;
  using Mono.Debugging.Evaluation;
  using Mono.Debugging.Evaluation.RuntimeInvocation;
  using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
  using Mono.Debugging.Soft.CallStacks;
  using Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;
  using Mono.Debugging.Soft.SyntheticVariable;

  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftILCodeExecutor : IILCodeExecutor<Value>
  {
    /// <summary>
    /// Session services passed unchanged into every SoftInterpreterContext this class creates.
    /// </summary>
    private readonly IUserObjects<Value> myUserObjects;
    private readonly SoftDebuggerAppDomainsManager myAppDomainsManager;
    private readonly ILogger myLogger;
    private readonly SoftSyntheticVariableManager mySyntheticVariablesSupport;
    private readonly IRuntimeInvocator<Value> myRuntimeInvocator;

    public SoftILCodeExecutor(IUserObjects<Value> userObjects, SoftDebuggerAppDomainsManager appDomainsManager,
                              ILogger logger,
                              SoftSyntheticVariableManager syntheticVariablesSupport,
                              IRuntimeInvocator<Value> runtimeInvocator)
    {
      myUserObjects = userObjects;
      myAppDomainsManager = appDomainsManager;
      myLogger = logger;
      mySyntheticVariablesSupport = syntheticVariablesSupport;
      myRuntimeInvocator = runtimeInvocator;
    }

    public Value ExecuteMethod(IStackFrame frame, ExecutionDataBase executionData, IEvaluationOptions options)
    {
      switch (executionData)
      {
        // For a method-context run, the context receives the context method's local variable count
        // from GetLocalsCount, which throws before any interpretation starts if that metadata
        // cannot be read.
        case MethodExecutionData methodExecutionData:
        {
          var interpreter = new ILCodeInterpreter<Value>(
            new SoftInterpreterContext(frame, options, ClrArithmetic.Instance, executionData.MetadataLoader, executionData.AdditionalAssemblyToLoad,
                                       GetLocalsCount(methodExecutionData), myUserObjects, myAppDomainsManager, myLogger,
                                       mySyntheticVariablesSupport, myRuntimeInvocator));
          return interpreter.ExecuteMethod(executionData.Method, executionData.MethodBody, methodExecutionData.ContextMethod) ??
                 frame.GetSoftFrame().Domain.VoidValue;
        }

        // For a type-context run, the context gets zero locals and the body executes against
        // ThisObject instead of a context method.
        case TypeExecutionData<Value> typeExecutionData:
        {
          var interpreter = new ILCodeInterpreter<Value>(new SoftInterpreterContext(frame, options, ClrArithmetic.Instance,
                                                                                    executionData.MetadataLoader,
                                                                                    executionData.AdditionalAssemblyToLoad,
                                                                                    0, myUserObjects, myAppDomainsManager,
                                                                                    myLogger, mySyntheticVariablesSupport, myRuntimeInvocator));
          return interpreter.ExecuteMethodInTypeContext(executionData.Method, executionData.MethodBody,
                                                        typeExecutionData.ThisObject) ?? frame.GetSoftFrame().Domain.VoidValue;

        }

        // Any other ExecutionDataBase subtype is rejected.
        default:
          throw new ArgumentException("executionData");
      }
    }

    /// <summary>
    /// Opens an image body reader on the context method's module, resolves the method from its
    /// token and returns the length of its body's local variable array. Each failing step throws an
    /// internal interpreter error: no PE header, unknown token, no reader or no body.
    /// </summary>
    private static int GetLocalsCount(MethodExecutionData methodExecutionData)
    {
      var metadata = methodExecutionData.ContextMethodDebuggerModule;
      if (!metadata.IsFullAssembly)
        throw InterpreterErrors.InternalError("Module metadata doesn't contain PE header");
      var metadataAssembly = metadata.MetadataAssembly;
      // The using declaration keeps the reader cookie alive until the local count has been read,
      // then disposes it when the method returns or throws.
      using var readerCookie = metadata.CreateImageBodyReader();
      var contextMethod = metadataAssembly.Internals.GetMethodFromToken((MetadataToken)methodExecutionData.ContextMethodToken);
      if (contextMethod == null)
        throw InterpreterErrors.InternalError(
          $"Cannot find context method with token {methodExecutionData.ContextMethodToken}");
      var bodyReader = readerCookie.Reader;
      if (bodyReader == null)
        throw InterpreterErrors.InternalError($"Cannot get image body reader for {contextMethod}");
      var metadataMethodBody = bodyReader.GetMethodBody(contextMethod.Method);
      if (metadataMethodBody == null)
        throw InterpreterErrors.InternalError($"Cannot read body of context method {contextMethod}");

      return metadataMethodBody.LocalVariables.Length;
    }
  }
}
