/*
 * Adapts the shared async frame value logic to Cor frames and values for Cor debugger sessions.
 * The logger is passed to the base class, and the session is stored in a field.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

namespace Mono.Debugging.Win32.CallStacks.Async
{
	[DebuggerSessionComponent(typeof(CorDebuggerType))]
	public class CorAsyncFrameValuesProvider : AsyncFrameValuesProvider<Frames.ICorFrame, ICorValue>
	{
		private readonly CorDebuggerSession mySession;

		public CorAsyncFrameValuesProvider(CorDebuggerSession session, ILogger logger) : base(logger)
		{
			mySession = session;
		}
	}
}
