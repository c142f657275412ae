using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

namespace Mono.Debugging.Async.Parser.Entries
{
	/// <summary>
	/// Represents the following stack fragment:
	/// <code>
	/// System.Private.CoreLib.dll!System.Threading.Tasks.Task.TrySetResult() Line unknown	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.CompilationUtils.CreateTask(System.Func taskCreator) Line 247	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.CompilationUtils.CreateTaskFromResult(Microsoft.CodeAnalysis.Diagnostic result) Line 228	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.GetTextAsync(System.Threading.CancellationToken cancellationToken) Line 46	
	/// </code>
	/// </summary>
	public sealed
		class TaskPromiseCompletionFrame<TValue, TStackFrame> :
			PromiseCompletionFrame<TValue, TStackFrame>
			where TValue : class
	{
		/// <summary>
		/// The task is captured only when it was already set during this call, so callers must
		/// accept a null Task even for a real completion.
		/// </summary>
		public TaskPromiseCompletionFrame
			([CanBeNull]            IStackFrame<TStackFrame>  frame
			,[CanBeNull]       TaskDecorator<TValue> task
			,[CanBeNull] RunContinuationsFrame<TValue, TStackFrame>     runRunContinuationsFrame = null
			) : base(frame)
		{
			RunContinuations = runRunContinuationsFrame;
			Task = task;
		}

		/// <summary>
		/// This may be null when no continuation frame was found. In that case Next ends the chain
		/// here.
		/// </summary>
		public RunContinuationsFrame<TValue, TStackFrame> RunContinuations { get; }

		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => RunContinuations;

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

		/// <summary>
		/// An associated task, if we happened to catch the state of the evaluation
		/// where the task was already set during THIS call.
		/// </summary>
		[CanBeNull]
		public TaskDecorator<TValue> Task { get; }

		/// <summary>
		/// Task and RunContinuations are kept as they are; only the stack frame changes.
		/// Rebase(null) reproduces the same frame.
		/// </summary>
		public TaskPromiseCompletionFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskPromiseCompletionFrame<TValue, TStackFrame>(frame ?? Frame, Task, RunContinuations);
	}
}
