/*
 * Models a Task.Run frame found while parsing an async call stack. The constructor is private, so
 * instances come only from the factories: Empty leaves the target null, while UnwrapPromise and
 * StartNew wrap their follow-on frame in a target record. Next unpacks that record so a walker can
 * step from this frame to the linked unwrap-promise or start-new frame, and Visit passes the frame
 * to the visitor's matching overload.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
	public sealed
	class TaskRunFrame<TValue, TStackFrame> :
		AsyncInfrastructureFrame<TValue, TStackFrame>
		where TValue : class
	{
		/// <summary>
		/// Null for frames made by Empty; otherwise one of the two nested records, and the record's
		/// type decides what Next returns.
		/// </summary>
		[CanBeNull]
		public TaskRunTarget Target { get; }

		private TaskRunFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] TaskRunTarget target) : base(frame) => Target = target;

		/// <summary>
		/// An unwrap-promise target yields its frame and a start-new target yields its frame; a
		/// null target or any other TaskRunTarget subtype falls to the discard, so Next is null and
		/// the chain ends here.
		/// </summary>
		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => Target switch
		{
			UnwrapPromiseTarget UnwrapPromiseFrame => UnwrapPromiseFrame.UnwrapPromiseFrame,
			StartNewTarget         TaskStartNewFrame             => TaskStartNewFrame.TaskStartNewFrame,
			_                                                                          => null
		};

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

		/// <summary>
		/// Represents the following frame:
		/// <code>
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.Run(System.Action action, System.Threading.CancellationToken cancellationToken) Line 731
		/// </code>
		/// </summary>
		public static TaskRunFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame = null)
			=> new TaskRunFrame<TValue, TStackFrame>(frame, null);

		/// <summary>
		/// Represents the following stack fragment:
		/// <code>
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.InnerInvoke() Line 2309		
		/// &lt;- System.Private.CoreLib.dll!System.Threading.Tasks.Task.Run(System.Action action, System.Threading.CancellationToken cancellationToken) Line 731		
		/// -&gt; Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.TextAndVersionSource.CheckOutOfDateAndReload.AnonymousMethod__12_0(System.Threading.CancellationToken _) Line 48	
		/// </code>
		/// </summary>
		public static TaskRunFrame<TValue, TStackFrame> UnwrapPromise(
			[CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] UnwrapPromiseFrame<TValue, TStackFrame> unwrapPromise)
			=> new TaskRunFrame<TValue, TStackFrame>(frame, new UnwrapPromiseTarget(unwrapPromise));

		/// <summary>
		/// Represents the following stack fragment:
		/// <code>
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.InnerInvoke() Line 2309		
		/// &lt;- System.Private.CoreLib.dll!System.Threading.Tasks.Task.Run(System.Action action, System.Threading.CancellationToken cancellationToken) Line 731		
		/// -&gt; System.Private.CoreLib.dll!System.Threading.Tasks.Task.{ctor}.b__67_0(object s) Line 2411	
		/// &lt;- System.Private.CoreLib.dll!System.Threading.Tasks.Task.Run(System.Action action, System.Threading.CancellationToken cancellationToken) Line 731		
		/// -&gt; Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.Compilation.Microsoft.CodeAnalysis.Collections.ISignalSourceWithLinkedCancellation.AsSignalAsync.AnonymousMethod__48_0(System.Threading.CancellationToken _) Line 984	
		/// </code>
		/// </summary>
		public static AsyncInfrastructureFrame<TValue, TStackFrame> StartNew(IStackFrame<TStackFrame> frame, TaskStartNewFrame<TValue, TStackFrame> startNew)
			=> new TaskRunFrame<TValue, TStackFrame>(frame, new StartNewTarget(startNew));

		/// <summary>
		/// Builds a copy over a different stack frame while keeping the same target; passing null
		/// keeps the current Frame, so Rebase(null) gives an equivalent new instance.
		/// </summary>
		public TaskRunFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskRunFrame<TValue, TStackFrame>(frame ?? Frame, Target);

		/// <summary>
		/// Abstract base that lets the frame link to one kind of follow-on frame, chosen by which
		/// sealed record is stored.
		/// </summary>
		public abstract record TaskRunTarget;

		public sealed record UnwrapPromiseTarget([NotNull] UnwrapPromiseFrame<TValue, TStackFrame> UnwrapPromiseFrame) : TaskRunTarget;

		public sealed record StartNewTarget([NotNull] TaskStartNewFrame<TValue, TStackFrame> TaskStartNewFrame) : TaskRunTarget;
	}
}
