/*
 * Base exception for async stack parsing failures. It offers helpers that render a frame as its
 * index plus type and method name, or "[Inlined]" when the frame is null, and render a stack one
 * frame per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Exceptions
{
    internal class AsyncInfrastructureParsingException : Exception
  {
    public AsyncInfrastructureParsingException([NotNull]string message) :
      base(message)
    {
    }

    protected static string FormatFrame([CanBeNull]IStackFrame frame) => 
      frame == null ? "[Inlined]" : $"Index: {frame.Index}, Identity: {frame.Properties.Identity.TypeName}.{frame.Properties.Identity.MethodName}";

    protected static string FormatStack([NotNull]IEnumerable<IStackFrame> frames) => 
      string.Join(Environment.NewLine, frames.Select(FormatFrame));
  }
}
