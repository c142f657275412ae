/*
 * Models a Task.RunContinuations frame in a parsed async call stack as one link in a chain of
 * infrastructure frames: Next leads on to the thread-local execution frame, and Visit passes this
 * frame to the visitor's matching overload.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
	/// <summary>
	/// Represents the following frame:
	/// <code>
	/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.RunContinuations(object object) Line 1640
	/// </code>
	/// </summary>
	public class TaskContinuationFrame<TValue, TStackFrame> :
		ContinuationFrame<TValue, TStackFrame>
		where TValue : class
	{
		[NotNull]
		public ExecuteWithThreadLocalFrame<TValue, TStackFrame> ExecuteWithThreadLocal { get; }

		public
		TaskContinuationFrame
		([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocal)
			: base(frame)
			=> ExecuteWithThreadLocal = executeWithThreadLocal;

		/// <summary>
		/// A walker stepping through the chain reaches the thread-local execution frame given to
		/// the constructor.
		/// </summary>
		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => ExecuteWithThreadLocal;

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);
	}
}
