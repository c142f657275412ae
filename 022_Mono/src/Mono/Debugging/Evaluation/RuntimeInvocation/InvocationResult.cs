/*
 * Holds a call's return value together with any out-argument values.
 */
namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
	public class InvocationResult<TValue>
	{
		/// <summary>
		/// Uses an empty out-argument array, so OutArgs is not null on this path.
		/// </summary>
		public InvocationResult(TValue result) : this(result, new TValue[0])
		{
		}
		public InvocationResult(TValue result, TValue[] outArgs)
		{
			Result = result;
			OutArgs = outArgs;
		}
		public TValue Result { get; }
		public TValue[] OutArgs { get; }
	}
}
