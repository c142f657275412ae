/*
 * Base for parsed async infrastructure entries that form a singly linked chain through Next. Each
 * entry may be bound to a stack frame, and visitors dispatch on the concrete type.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
  public abstract class AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
  {
    [CanBeNull]
    public IStackFrame<TStackFrame> Frame { get; }

    [CanBeNull]
    public abstract AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; }

    protected AsyncInfrastructureFrame([CanBeNull]IStackFrame<TStackFrame> frame) => Frame = frame;

    public abstract void Visit([NotNull]AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor);

    public int? FrameIndex => Frame?.Index;
  }
}
