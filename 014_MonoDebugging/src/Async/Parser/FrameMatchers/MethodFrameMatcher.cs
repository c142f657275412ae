/*
 * Matches a stack frame whose physical method equals the method a delegate points to. TryCreate
 * reads that method as metadata using the fetch options and returns null when it can't be read, so
 * callers get no matcher at all. Frames without a physical method never match.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Async.Parser.FrameMatchers
{
  internal sealed class MethodFrameMatcher<TValue, TStackFrame> : IFrameMatcher<TStackFrame> where TValue : class
  {
    [NotNull]
    private readonly IMetadataMethodLite myMethod;

    [CanBeNull]
    public static MethodFrameMatcher<TValue, TStackFrame> TryCreate([NotNull]IDelegateValueRole<TValue> delegateValueRole, 
      [NotNull]IValueFetchOptions options)
    {
      var method = delegateValueRole.GetMethodPropertyAsMetadata(options);
      return method == null ? null : new MethodFrameMatcher<TValue, TStackFrame>(method);
    }

    public MethodFrameMatcher([NotNull]IMetadataMethodLite method) => myMethod = method;

    public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      var method = frame.PhysicalAdapter.Method;

      return method != null && method.Equals(myMethod);
    }
  }
}
