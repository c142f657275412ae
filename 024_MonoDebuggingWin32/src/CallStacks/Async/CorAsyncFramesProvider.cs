/*
 * Specializes the shared async frame reconstruction for the Cor debugger by telling the base class
 * which frames run a state machine's MoveNext method.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.CallStacks.Async
{
	[DebuggerSessionComponent(typeof(CorDebuggerType))]
	public class CorAsyncFramesProvider : AsyncFramesProviderBase<ICorFrame, ICorValue>
	{
		/// <summary>
		/// Throws InvalidCastException if the base session is not a CorDebuggerSession;
		/// IsFrameMoveNextMethod needs this typed session.
		/// </summary>
		public new CorDebuggerSession Session => (CorDebuggerSession) base.Session;

		public CorAsyncFramesProvider(ILogger logger) : base(logger)
		{
		}

		protected override bool IsFrameMoveNextMethod(IStackFrame<ICorFrame> frame)
		{
			var corFunction = frame.Frame.GetFunctionSafe();
			// A frame whose function cannot be obtained is reported as not MoveNext, rather than
			// failing.
			if (corFunction != null && corFunction.IsStateMachineMoveNextMethod(Session))
				return true;

			return false;
		}
	}
}
