/*
 * Bundles what one runtime call needs: the resolved method, an optional receiver and the argument
 * values.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Evaluation.OverloadResolution;

namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
	public class InvocationInfo<TValue> where TValue : class
	{
		public InvocationInfo(IResolutionResult resolutionResult, [CanBeNull] TValue @this, IReadOnlyList<TValue> arguments)
		{
			ResolutionResult = resolutionResult;
			This = @this;
			Arguments = arguments;
			// Copied once from the resolution result when constructed, so later reads do not query
			// it again.
			ParamsInvocation = resolutionResult.ParamsInvocation;
		}

		public IResolutionResult ResolutionResult { get; }

		[CanBeNull]
		public TValue This { get; }

		public IReadOnlyList<TValue> Arguments { get; }

		public bool ParamsInvocation { get; }
	}
}
