using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
	/// <summary>
	/// Represents the following frame in Task.GetResult:
	/// <code>
	/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.GetResultCore(bool waitCompletionNotification) Line 825	
	/// </code>
	/// </summary>
	public sealed
	class TaskGetResultFrame<TValue, TStackFrame> :
		AsyncInfrastructureFrame<TValue, TStackFrame>
		where TValue : class
	{
		[CanBeNull]
		public TaskResultTarget Target { get; }

		/// <summary>
		/// The constructor is private so that Target is only ever null (from Empty) or a WaitTarget
		/// (from Wait).
		/// </summary>
		private
		TaskGetResultFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] TaskResultTarget target) : base(frame) => Target = target;

		/// <summary>
		/// Only a Wait target continues the chain. A null target means the result was read
		/// directly, and then Next is null.
		/// </summary>
		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => (Target as WaitTarget)?.WaitFrame;

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

		/// <summary>
		/// Represents the following stack fragment:
		/// <code>
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.GetResultCore(bool waitCompletionNotification) Line 825	
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.get_Result() Line 828	
		/// Sample.App.dll!Sample.App.Program.Main(string[] args) Line 106	
		/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.GetTextAsync(System.Threading.CancellationToken cancellationToken) Line 46	
		/// </code>
		/// </summary>
		public static TaskGetResultFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskGetResultFrame<TValue, TStackFrame>(frame, null);

		/// <summary>
		/// Represents the following stack fragment:
		/// <code>
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.GetResultCore(bool waitCompletionNotification) Line 825	
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.Wait() Line 1030	
		/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.get_Result() Line 828	
		/// Sample.App.dll!Sample.App.Program.Main(string[] args) Line 106	
		/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.GetTextAsync(System.Threading.CancellationToken cancellationToken) Line 46	
		/// </code>
		/// </summary>
		public static TaskGetResultFrame<TValue, TStackFrame> Wait(
			[CanBeNull] IStackFrame<TStackFrame> frame,
			[NotNull] TaskWaitFrame<TValue, TStackFrame> wait) =>
			new TaskGetResultFrame<TValue, TStackFrame>(frame, new WaitTarget(wait));

		/// <summary>
		/// A null argument keeps the existing Frame. The target record is shared with the new
		/// instance, not copied.
		/// </summary>
		public TaskGetResultFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskGetResultFrame<TValue, TStackFrame>(frame ?? Frame, Target);

		/// <summary>
		/// This is a closed set of targets. WaitTarget is the only subtype, so Next needs to handle
		/// only that one.
		/// </summary>
		public abstract record TaskResultTarget;

		public sealed record WaitTarget([NotNull] TaskWaitFrame<TValue, TStackFrame> WaitFrame) : TaskResultTarget;
	}
}
