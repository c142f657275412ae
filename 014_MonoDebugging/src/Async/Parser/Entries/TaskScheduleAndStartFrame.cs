/*
 * Models a Task.ScheduleAndStart frame in a parsed async call stack, optionally linked to a
 * run-continuations frame. The constructor stores that link twice, in a private field and in the
 * read-only Next. Rebase reads the field, so a rebased copy keeps the same link.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
	/// <summary>
	/// Represents the following stack frame:
	/// <code>
	/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.ScheduleAndStart(bool needsProtection) Line 1062	
	/// </code>
	/// </summary>
	public sealed
	class TaskScheduleAndStartFrame<TValue, TStackFrame> :
		AsyncInfrastructureFrame<TValue, TStackFrame>
		where TValue : class
	{
		[CanBeNull]
		private RunContinuationsFrame<TValue, TStackFrame> runContinuationsFrame;

		/// <summary>
		/// The chained assignment puts next into the field first and then the same value into Next,
		/// so the two hold the same frame for the object's lifetime.
		/// </summary>
		public TaskScheduleAndStartFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] RunContinuationsFrame<TValue, TStackFrame> next)
			: base(frame)
			=> Next = runContinuationsFrame = next;

		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; }

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

		public TaskScheduleAndStartFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskScheduleAndStartFrame<TValue, TStackFrame>(frame ?? Frame, runContinuationsFrame);

		/// <summary>
		/// Passes a null link, so Next is null and a chain walk stops at this frame.
		/// </summary>
		public static TaskScheduleAndStartFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame = null)
			=> new TaskScheduleAndStartFrame<TValue, TStackFrame>(frame, null);

		public static TaskScheduleAndStartFrame<TValue, TStackFrame> FromRunContinuations([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] RunContinuationsFrame<TValue, TStackFrame> runContinuations)
			=> new TaskScheduleAndStartFrame<TValue, TStackFrame>(frame, runContinuations);
	}
}
