/*
 * Supplies call-stack properties for async frames (AsyncStackFrame) in Cor debugger sessions.
 * GetFrameProperties asks the async method info provider about the frame. When that info exists,
 * the location comes from the sequence point at the await, the names from the enhanced
 * presentation, and the origin from FrameUtil. Otherwise it builds a placeholder frame marked as
 * external code, identified only by its module name. GetFrameRange works separately: it reads the
 * method's symbols through the session and returns the span of its sequence points.
 */
using System;
using System.Collections.Generic;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.Ranges;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Win32.CallStacks.Async
{
	[DebuggerSessionComponent(typeof(CorDebuggerType))]
	public class CorAsyncFramePropertiesProvider : IStackFramePropertiesProvider<ICorFrame>
	{
		[NotNull]
		private static readonly ILogger ourLogger = Logger.GetLogger<CorAsyncFramePropertiesProvider>();

		private readonly CorDebuggerSession mySession;
		private readonly CorAsyncMethodInfoProvider myAsyncMethodInfoProvider;
		private readonly CorExternalCodeInfoProvider myExternalCodeInfoProvider;

		public CorAsyncFramePropertiesProvider
		(
			[NotNull] CorDebuggerSession session,
			[NotNull] CorAsyncMethodInfoProvider corAsyncMethodInfoProvider,
			[NotNull] CorExternalCodeInfoProvider externalCodeInfoProvider
		)
		{
			mySession = session;
			myAsyncMethodInfoProvider = corAsyncMethodInfoProvider;
			myExternalCodeInfoProvider = externalCodeInfoProvider;
		}

		/// <summary>
		/// Only AsyncStackFrame instances are handled; GetFrameProperties relies on this by casting
		/// without a type check.
		/// </summary>
		public bool IsApplicable(IStackFrame<ICorFrame> frame)
		{
			return frame is AsyncStackFrame<ICorFrame>;
		}

		public IEnumerable<IStackFrameExtension> GetFrameExtensions(IStackFrame<ICorFrame> frame)
		{
			// Async frames get no extensions; the shared empty array avoids an allocation on each
			// call.
			return Array.Empty<IStackFrameExtension>();
		}

		/// <summary>
		/// Uses the method's symbols rather than the async method info, so it does not depend on
		/// where the frame is awaiting.
		/// </summary>
		public PositionSpan? GetFrameRange(IStackFrame<ICorFrame> frame, FramePropertiesCalculationOptions options)
		{
			var corFunction = frame.Frame.GetFunctionSafe();
			// Returns null when the frame's function cannot be obtained, since no module or token
			// is then known.
			if (corFunction == null) return null;

			var corModule = corFunction.GetModule();
			var methodToken = corFunction.GetToken();

			// The null-conditional yields null when the session has no symbols for the module, so
			// the method then returns null.
			var methodSymbol = mySession.GetModuleSymbols(corModule)
				?.GetMethod(methodToken, options.SymbolsSourceType, false);

			// Covers the whole method, from its sequence points, not just the await position.
			if (methodSymbol != null) return methodSymbol.SequencePoints.GetMethodRange();

			return null;
		}

		public IStackFrameProperties GetFrameProperties(IStackFrame<ICorFrame> frame,
			FramePropertiesCalculationOptions options)
		{
			if (frame == null) throw new ArgumentNullException("frame");
			if (options == null) throw new ArgumentNullException("options");

			// Throws InvalidCastException for a frame that IsApplicable would have rejected.
			var asyncStackFrame = (AsyncStackFrame<ICorFrame>) frame;
			var asyncMethodInfo = myAsyncMethodInfoProvider.Retrieve(asyncStackFrame, options.SymbolsSourceType);
			if (asyncMethodInfo != null)
				return CreateProperties(asyncStackFrame, asyncMethodInfo);

			// The module may be null here; the fallback then uses an empty module name.
			var debugModule = GetModule(frame);

			return CreatePropertiesWithoutAsyncMethodInfo(debugModule, frame);
		}

		/// <summary>
		/// Resolves the module of the frame's function, or logs a warning and returns null when the
		/// function is unavailable.
		/// </summary>
		[CanBeNull]
		private static ICorDebugModule GetModule([NotNull] IStackFrame<ICorFrame> frame)
		{
			var corFunction = frame.Frame.GetFunctionSafe();

			if (corFunction != null)
				return corFunction.GetModule();

			ourLogger.Warn("Unable to get ICorDebugFunction");

			return null;
		}

		[NotNull]
		private IStackFrameProperties CreateProperties
		(
			[NotNull] IStackFrame<ICorFrame> asyncStackFrame,
			[NotNull] AsyncMethodInfo asyncMethodInfo
		)
		{
			var frameOrigin = GetFrameOrigin(asyncStackFrame, asyncMethodInfo);

			// May be null; the location then has a null file name with zero lines and columns, and
			// the offset below becomes 0.
			var sequencePointAtAwait = asyncMethodInfo.SequencePointAtAwait;

			var presentations = asyncMethodInfo.Presentations;
			// The enhanced presentation supplies the method name for both the source location and
			// the frame identity.
			var presentation = presentations.Enhanced;

			var loc = new SourceLocation
			(
				method: presentation.MethodNameWithGenericParameters,
				fileName: sequencePointAtAwait?.Document.Url,
				line: sequencePointAtAwait?.StartLine ?? 0,
				column: sequencePointAtAwait?.StartColumn ?? 0,
				endLine: sequencePointAtAwait?.EndLine ?? 0,
				endColumn: sequencePointAtAwait?.EndColumn ?? 0,
				content: null
			);

			// The flags have the same positions as the named locals in
			// CreatePropertiesWithoutAsyncMethodInfo. The token prefers the one from the async
			// info and otherwise comes from the frame's function.
			return new StackFrameProperties(
				frameOrigin,
				loc,
				sequencePointAtAwait?.Offset ?? 0,
				"",
				true,
				false,
				false,
				asyncStackFrame.Frame.IsExceptionTrace,
				false,
				true,
				new StackFrameIdentity(
					asyncMethodInfo.FullModuleName,
					presentation.NamespaceName,
					presentation.TypeName,
					presentation.MethodNameWithGenericParameters
				),
				presentations,
				StackFrameKind.Normal,
				false,
				asyncMethodInfo.MethodToken ?? asyncStackFrame.Frame.GetFunctionTokenSafe()
			);
		}

		/// <summary>
		/// The fallback used when no async method info is found; only the module name and the
		/// exception-trace flag depend on the frame.
		/// </summary>
		[NotNull]
		private static IStackFrameProperties CreatePropertiesWithoutAsyncMethodInfo
		(
			[CanBeNull] ICorDebugModule debugModule,
			[NotNull] IStackFrame<ICorFrame> asyncStackFrame
		)
		{
			// An empty location with no symbol URL and all positions zero, because nothing about
			// the source is known.
			var loc = new SourceLocation(string.Empty, (IManagedSymbolUrl) null, 0, 0, 0, 0, null);
			var frameOrigin = StackFrameOrigin.FromSymbolFile;
			var location = loc;
			long address = 0;
			var addressSpace = "";
			var isExternalCode = true;
			var hasDebugInformation = false;
			var isDebuggerHidden = false;
			var isTraceException = asyncStackFrame.Frame.IsExceptionTrace;
			var isHiddenWithParameters = false;
			var isExpandedInCallStack = true;
			// The empty string stands in when the module is null or its name cannot be read, so
			// the identity always gets a non-null module name.
			var moduleName = debugModule?.GetNameSafe() ?? string.Empty;
			var inspectionIdentity = new StackFrameIdentity(moduleName, string.Empty, string.Empty, string.Empty);
			return new StackFrameProperties(
				frameOrigin,
				location,
				address,
				addressSpace,
				isExternalCode,
				hasDebugInformation,
				isDebuggerHidden,
				isTraceException,
				isHiddenWithParameters,
				isExpandedInCallStack,
				inspectionIdentity,
				MethodSignaturePresentations.For(MethodSignaturePresentation.ForMethod(string.Empty)),
				StackFrameKind.Normal,
				false,
				asyncStackFrame.Frame.GetFunctionTokenSafe()
			);
		}

		/// <summary>
		/// Falls back to FromSymbolFile when either the await sequence point or the hidden flag is
		/// unknown. Otherwise the decision goes to FrameUtil, which also takes the external-code
		/// info provider.
		/// </summary>
		private StackFrameOrigin GetFrameOrigin([NotNull] IStackFrame<ICorFrame> frame,
			[NotNull] AsyncMethodInfo asyncMethodInfo)
		{
			var sequencePointAtAwait = asyncMethodInfo.SequencePointAtAwait;
			var isDebuggerHidden = asyncMethodInfo.IsDebuggerHidden;
			if (sequencePointAtAwait == null || isDebuggerHidden == null)
				return StackFrameOrigin.FromSymbolFile;

			return FrameUtil.GetFrameOrigin(frame.Frame, sequencePointAtAwait, isDebuggerHidden.Value,
				myExternalCodeInfoProvider);
		}
	}
}
