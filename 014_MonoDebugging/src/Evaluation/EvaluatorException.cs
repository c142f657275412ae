/*
 * Defines the exceptions raised when expression evaluation fails. Each carries presentation flags
 * and a message kind that decide how the failure is shown. Subclasses fix the text and flags for
 * each case: compilation errors, exceptions thrown during evaluation (backed by a real debuggee
 * object or synthesized), aborts, unsupported expressions, disabled invocation, recursion depth
 * and timeouts.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Util;
using Mono.Debugging.Client;

namespace Mono.Debugging.Evaluation
{
    [Serializable]
    public class EvaluatorException : Exception
    {
        [NotNull] public readonly PresentationFlags PresentationFlags;
        public readonly StringPresentationKind MessagePresentationKind;

        protected EvaluatorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }


        /// <summary>
        /// Passes no inner exception, so the flags fall back to PresentationFlags.Exception and the
        /// kind to Error.
        /// </summary>
        public EvaluatorException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// The message is the format with the arguments put in; a single array argument holds the
        /// arguments.
        /// </summary>
        public EvaluatorException(string format, object arg0, params object[] args)
            : this(string.Format(format, arg0 is object[] array && args.Length == 0 ? array : new[] { arg0 }.Concat(args).ToArray()), (Exception)null)
        {
        }

        /// <summary>
        /// A null flags argument becomes PresentationFlags.Exception. For example,
        /// EvaluatorAbortedException passes only its message, so it ends up with Exception flags
        /// and the Error kind.
        /// </summary>
        protected EvaluatorException(string message, Exception innerException = null, PresentationFlags presentationFlags = null,
            StringPresentationKind messagePresentationKind = StringPresentationKind.Error) : base(message, innerException)
        {
            PresentationFlags = presentationFlags ?? PresentationFlags.Exception;
            MessagePresentationKind = messagePresentationKind;
        }
    }

    public class ExpressionCompilationException : EvaluatorException
    {
        public static Key<Mono.Debugging.Evaluation.NewGen.Compilation.FailedResult> CompilationException = new Key<Mono.Debugging.Evaluation.NewGen.Compilation.FailedResult>("ExpressionCompilationException_CompilationException");
        public NewGen.Compilation.FailedResult Result { get; }

        /// <summary>
        /// Takes its message from the failed result's ErrorMessage, has no inner exception, and
        /// uses Error flags rather than Exception flags, so it counts as an error and not as a
        /// thrown exception.
        /// </summary>
        public ExpressionCompilationException(Mono.Debugging.Evaluation.NewGen.Compilation.FailedResult result) : base(result.ErrorMessage, null, PresentationFlags.Error, StringPresentationKind.Error)
        {
            Result = result;
        }
    }

    public abstract class EvaluatorExceptionThrownExceptionBase : EvaluatorException
    {
        /// <summary>
        /// Builds text such as "Exception of type 'System.NullReferenceException' was thrown", with
        /// no detail message.
        /// </summary>
        protected EvaluatorExceptionThrownExceptionBase([NotNull] string exceptionTypeName) : base($"Exception of type '{exceptionTypeName}' was thrown")
        {
            ExceptionTypeName = exceptionTypeName;
        }

        /// <summary>
        /// Appends the detail after a colon, for example "Exception of type 'X' was thrown: bad
        /// state".
        /// </summary>
        protected EvaluatorExceptionThrownExceptionBase([NotNull] string exceptionTypeName, [NotNull] string message) : base($"Exception of type '{exceptionTypeName}' was thrown: {message}")
        {
            ExceptionTypeName = exceptionTypeName;
        }

        public string ExceptionTypeName { get; }
        /// <summary>
        /// Lets callers tell whether a debuggee exception value exists. The synthetic subclass
        /// answers false and the generic subclass, which holds the value, answers true.
        /// </summary>
        public abstract bool HasRealExceptionObject { get; }
    }

    [Serializable]
    public class SyntheticEvaluatorExceptionThrownException : EvaluatorExceptionThrownExceptionBase
    {
        public SyntheticEvaluatorExceptionThrownException(string exceptionTypeName, string message) : base(exceptionTypeName, message)
        {
        }

        public override bool HasRealExceptionObject => false;

        /// <summary>
        /// Turns a host-side exception into the same form as an evaluation exception, using its
        /// full type name and message. InvalidOperationException("x") gives "Exception of type
        /// 'System.InvalidOperationException' was thrown: x".
        /// </summary>
        public static SyntheticEvaluatorExceptionThrownException FromException(Exception exception)
        {
            return new SyntheticEvaluatorExceptionThrownException(exception.GetType().FullName, exception.Message);
        }
    }

    [Serializable]
    public class EvaluatorExceptionThrownException<TValue> : EvaluatorExceptionThrownExceptionBase
    {
        /// <summary>
        /// Keeps the debuggee's exception value, but the message has only the type name because the
        /// single-argument base constructor is used.
        /// </summary>
        public EvaluatorExceptionThrownException(TValue exception, string exceptionTypeName) : base(exceptionTypeName)
        {
            Exception = exception;
        }

        public TValue Exception { get; }
        public override bool HasRealExceptionObject => true;
    }

    [Serializable]
    public class EvaluatorAbortedException : EvaluatorException
    {
        protected EvaluatorAbortedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public EvaluatorAbortedException() : base("Aborted.")
        {
        }
    }

    [Serializable]
    public class NotSupportedExpressionException : EvaluatorException
    {
        protected NotSupportedExpressionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Uses the NotSupportedExpression flags, so it is counted as not supported rather than as
        /// an error.
        /// </summary>
        public NotSupportedExpressionException() : base("Expression not supported.", null, PresentationFlags.NotSupportedExpression)
        {
        }
    }

    [Serializable]
    public class TargetInvokeDisabledException : EvaluatorException
    {
        public const string MessageText = "Implicit evaluation is disabled";
        public const string TraceText = "Implicit evaluation is disabled, you could enable it in Debugger options";

        protected TargetInvokeDisabledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Reported with the Comment kind and TargetInvokeDisabled flags, so it shows as
        /// information with refresh allowed rather than as a failure.
        /// </summary>
        public TargetInvokeDisabledException(Exception innerException = null) : base(MessageText, innerException, PresentationFlags.TargetInvokeDisabled,
            StringPresentationKind.Comment)
        {
        }
    }
    [Serializable]
    public class MaximumRecursionLevelIsExceeded : EvaluatorException
    {
        protected MaximumRecursionLevelIsExceeded(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Uses ExceptionAllowRefresh, so the failed value can be refreshed after the recursion
        /// limit is hit.
        /// </summary>
        public MaximumRecursionLevelIsExceeded(Exception innerException = null) : base("Maximum recursion depth exceeded during evaluation.", innerException,
            PresentationFlags.ExceptionAllowRefresh, StringPresentationKind.Error)
        {
        }
    }

    public class AttemptToInvokeDisabledMethodException : EvaluatorException
    {
        public const string MessageText = "Evaluation disabled. Use context menu to enable";
        /// <summary>
        /// Holds a {0} slot for a method title, but the constructor passes MessageText and keeps
        /// the title separately in MethodTitle.
        /// </summary>
        public const string MessageTextWithTitle = "Evaluation of {0} is disabled. Use context menu to enable";
        public readonly string MethodTitle;

        public AttemptToInvokeDisabledMethodException(string methodTitle) : base(MessageText, null, PresentationFlags.MethodDisabledToInvoke,
            StringPresentationKind.Comment)
        {
            MethodTitle = methodTitle;
        }
    }
    public class TimeOutException : EvaluatorException
    {
        public TimeOutException(int timeoutMs) : this(timeoutMs, null)
        {
        }

        /// <summary>
        /// Formats the timeout into the message, so 500 gives "Timed out after 500 ms".
        /// </summary>
        public TimeOutException(int timeoutMs, Exception innerException, PresentationFlags presentationFlags = null) : this(
            $"Timed out after {timeoutMs} ms", innerException, presentationFlags)
        {
        }

        /// <summary>
        /// A null flags argument becomes Error here, unlike the base constructor's Exception
        /// default.
        /// </summary>
        public TimeOutException(string message, Exception innerException = null, PresentationFlags presentationFlags = null) :
            base(message, innerException, presentationFlags ?? PresentationFlags.Error, StringPresentationKind.Error)
        {
        }
    }
}
