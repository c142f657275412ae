/*
 * An Exception subclass that only passes its message to the base constructor.
 */
using System;

namespace Mono.Debugging.Client
{
	public class DataBreakpointInitializationException : Exception
	{
		public DataBreakpointInitializationException(string message) : base(message)
		{
		}
	}
}
