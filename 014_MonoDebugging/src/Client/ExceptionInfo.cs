/*
 * Wraps a debuggee exception reference and reads its type, message, inner exception and text form.
 * Every read goes through one InterpretExceptionMembersWrapper, which receives the fetch options
 * and lazily computed values for the exception type and for whether the stop happened in managed
 * code. Most members pair a primary evaluation with a fallback that returns an empty or null
 * value, so a failed read gives a default result.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.API.Selectors;

namespace Mono.Debugging.Client
{
  public class ExceptionInfo
  {
    public readonly IValueReference Exception;
    private readonly ILogger myLogger;
    private readonly InterpretExceptionMembersWrapper myEvalWrapper;

    public ExceptionInfo([NotNull] IValueReference exception,
                         [NotNull] IValueFetchOptions options,
                         bool? stoppedInManagedCode,
                         ILogger logger)
    {
      Exception = exception;
      myLogger = logger;
      // A null stoppedInManagedCode counts as false. The Lazy wrappers delay reading Type until
      // the wrapper first asks for it.
      myEvalWrapper = new InterpretExceptionMembersWrapper(options, Lazy.Of(() => Type), Lazy.Of(() => stoppedInManagedCode == true));
    }
    
    [NotNull]
    private IObjectValueRole ObjectRole => myEvalWrapper.Evaluate(opts =>
      Exception.AsObjectSafe(opts) ?? throw new System.InvalidOperationException("Reference value is not object"));
    
    public IMetadataTypeLite Type => ObjectRole.Type;
    
    /// <summary>
    /// Gives an empty string if the Message property is absent, is not a string, or cannot be
    /// evaluated.
    /// </summary>
    public string Message =>
      myEvalWrapper.EvaluateWithFallback(
        opts => ObjectRole
              .GetInstancePropertyReference("Message")
              ?.AsStringSafe(opts)?.GetString()
            ?? string.Empty,
        _ => string.Empty
      );

    [CanBeNull]
    public ExceptionInfo InnerException =>
      myEvalWrapper.EvaluateWithFallback(
        opts =>
        {
          // A missing InnerException property throws inside the primary delegate, and the fallback
          // then yields null.
          var innerException = ObjectRole.GetInstancePropertyReference("InnerException") ??
                               throw new System.InvalidOperationException(
                                 "Exception must have property InnerException");

          // A null inner reference ends the chain. Otherwise the child is wrapped with a null
          // stoppedInManagedCode, which counts as false.
          return innerException.IsNull(opts)
            ? null
            : new ExceptionInfo(innerException, opts, null, myLogger);
        },
        _ => null
      );

    public List<ExceptionInfo> InnerExceptions
    {
      get =>
        new List<ExceptionInfo>();
    }

    public string RenderToString()
    {
      // The primary path invokes ToString on the debuggee object. The fallback formats the HRESULT
      // read from the _HResult field.
      return myEvalWrapper.EvaluateWithFallback(
        opts =>
          ObjectRole.GetInstanceMethodInvocationReference(MethodSelectors.ToString)
            ?.AsStringSafe(opts)?.GetString()
          ?? string.Empty,
        opts =>
        {
          // The second argument to GetInstanceFieldReference is true here. Either NotNull check
          // throws if the field or its primitive value is missing.
          const string hResult = "_HResult";
          var exceptionHResult = (HResults)ObjectRole.GetInstanceFieldReference(hResult, true)
            .NotNull($"Can't find {hResult} field on System.Exception")
            .AsPrimitiveSafe(opts)
            .NotNull()
            .GetPrimitive();
          var stringBuilder = new StringBuilder();
          exceptionHResult.GetDisplayTextForHr(stringBuilder);
          return stringBuilder.ToString();
        });
    }
  }
}
