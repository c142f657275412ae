using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
	/// <summary>
	/// Represents the following stack fragment that is observed on Mono 6.* and lower:
	/// <code>
	/// System.Threading.Tasks.dll!System.Threading.Tasks.Task.TrySetResult() Line unknown	
	/// System.Private.CoreLib.dll!System.Threading.Tasks.TaskCompletionSource`1.SetResult(Microsoft.CodeAnalysis.Diagnostic result) Line 255	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.GetTextAsync(System.Threading.CancellationToken cancellationToken) Line 47	
	/// </code>
	///
	/// Represents the following stack fragment that is observed on Mono 7.* and higher:
	/// <code>
	/// System.Private.CoreLib.dll!System.Threading.Tasks.TaskCompletionSource`1.TrySetResult(Microsoft.CodeAnalysis.Diagnostic result) Line 255	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.CompilationUtils.CreateTask(System.Func`2 taskCreator) Line 247	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.CompilationUtils.CreateTaskFromResult(Microsoft.CodeAnalysis.Diagnostic result) Line 228	
	/// Microsoft.CodeAnalysis.dll!Microsoft.CodeAnalysis.AdditionalText.GetTextAsync(System.Threading.CancellationToken cancellationToken) Line 46	
	/// </code>
	/// </summary>
	public sealed
	class TaskCompletionSourceCompletionFrame<TValue, TStackFrame> :
		PromiseCompletionFrame<TValue, TStackFrame>
		where TValue : class
	{
		/// <summary>
		/// Both parameters may be null. The taskPromiseFrame is stored as given, with no check that
		/// this completion actually finished the task it describes.
		/// </summary>
		public TaskCompletionSourceCompletionFrame
			([CanBeNull] IStackFrame<TStackFrame> frame,
			 // We do not check if we completed some task, sadly.
			 [CanBeNull] TaskPromiseCompletionFrame<TValue, TStackFrame> taskPromiseFrame
			) :
			base(frame)
		{
			CompletionFrame = taskPromiseFrame;
		}

		[CanBeNull]
		public TaskPromiseCompletionFrame<TValue, TStackFrame> CompletionFrame { get; }

		/// <summary>
		/// The chain continues into the task promise completion. A null CompletionFrame ends the
		/// chain at this frame.
		/// </summary>
		public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => CompletionFrame;

		public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

		/// <summary>
		/// Passing null keeps the current stack frame, so Rebase(null) yields an equal copy. The
		/// completion frame is carried over unchanged rather than rebased.
		/// </summary>
		public TaskCompletionSourceCompletionFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
			=> new TaskCompletionSourceCompletionFrame<TValue, TStackFrame>(frame ?? Frame, CompletionFrame);
	}
}
