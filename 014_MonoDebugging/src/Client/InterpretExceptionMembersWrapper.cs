using System;
using System.Runtime.InteropServices;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// This wrapper is based on <see cref="PrettyPrinter.SafeEvaluate{T}"/>
  /// </summary>
  internal class InterpretExceptionMembersWrapper
  {
    private IValueFetchOptions myOptions;
    private Lazy<IMetadataTypeLite> myInstanceType;
    private Lazy<bool> myIsThreadStoppedInManagedCode;

    private readonly ILogger myLogger;

    public InterpretExceptionMembersWrapper(IValueFetchOptions options, Lazy<IMetadataTypeLite> instanceType, Lazy<bool> isThreadStoppedInManagedCode)
    {
      myOptions = options;
      myInstanceType = instanceType;
      myIsThreadStoppedInManagedCode = isThreadStoppedInManagedCode;
      myLogger = Logger.GetLogger(typeof(InterpretExceptionMembersWrapper));
    }

    public T EvaluateWithFallback<T>(Func<IValueFetchOptions, T> evaluator, Func<IValueFetchOptions, T> fallbackEvaluator)
      where T : class
    {
      return SafeEvaluateInternal(evaluator, fallbackEvaluator);
    }

    public T Evaluate<T>(Func<IValueFetchOptions, T> evaluator) where T : class
    {
      return SafeEvaluateInternal(evaluator, null);
    }

    /// <summary>
    /// Evaluates with the current options. On an evaluator or COM error, it retries with full
    /// invokes only when target invokes are disabled. Otherwise it uses the fallback, or rethrows
    /// if there is none.
    /// </summary>
    private T SafeEvaluateInternal<T>(Func<IValueFetchOptions, T> evaluator, Func<IValueFetchOptions, T> fallbackEvaluator)
      where T : class
    {
      try
      {
        return evaluator(myOptions);
      }
      catch (Exception ex) when (ex is EvaluatorException || ex is COMException)
      {
        // Options used for the retry with full invokes; the fallback evaluator receives the
        // caller's options.
        var fullInvokesOpts = myOptions.AllowFullInvokes(true);
        if (!myOptions.AllowTargetInvoke && ex is TargetInvokeDisabledException)
        {
          var instanceType = myInstanceType.Value;

          // Unfortunately, in some cases, it's not possible to get the exception message without a full invoke.
          // All the necessary information SHOULD be in the real exception object,
          // But e.g., MonoTryParseException has over 50 BCL dependencies, so secondary exception should be expected
          // So the only option we have is to log this case in the IDE logs, so the developer can analyze the issue themselves
          if (instanceType != null
              && instanceType.IsBCLException()
              && myIsThreadStoppedInManagedCode.Value)
          {
            myLogger.Error($"Unable to evaluate the exception members without full invokes");
          }
          else
          {
            myLogger.Info($"Unable to evaluate the user's exception({myInstanceType.Value?.FullName}) members without full invokes");
          }
          
          // A failure here is logged as a warning and yields null, which leads on to the fallback.
          var evaluationResult = myLogger.CatchWarn(() => evaluator(fullInvokesOpts));

          if (evaluationResult != null) return evaluationResult;
        }

        myLogger.Warn($"Unable to evaluate. Using default value");

        if (fallbackEvaluator == null)
          throw;
        
        return fallbackEvaluator(myOptions);
      }
    }
  }
}
