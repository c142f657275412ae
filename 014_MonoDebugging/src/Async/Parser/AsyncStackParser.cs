using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors;
using Mono.Debugging.Async.Parser.TaskActionResolvers;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;

namespace Mono.Debugging.Async.Parser
{
  /// <summary>
  /// Parses a thread's physical frames into the chain of async infrastructure it runs: the
  /// outermost frame (nearest the thread's start) that a top-level processor accepts begins the
  /// chain, and each processor hands the frames above it on to the next.
  /// </summary>
  [DebuggerSessionComponent]
  public sealed class AsyncStackParser<TValue, TStackFrame> where TValue : class
  {
    private readonly DebuggerSession<TValue> mySession;
    private readonly AsyncFramesProcessorsRegistry<TValue, TStackFrame> myRegistry;
    private readonly AsyncActionResolver<TValue, TStackFrame> myActionResolver;
    private readonly IAsyncFramesClassifier myClassifier;

    public AsyncStackParser([NotNull] DebuggerSession<TValue> session,
      [NotNull] AsyncFramesProcessorsRegistry<TValue, TStackFrame> registry,
      [NotNull] AsyncActionResolver<TValue, TStackFrame> actionResolver,
      [NotNull] IAsyncFramesClassifier classifier)
    {
      mySession = session;
      myRegistry = registry;
      myActionResolver = actionResolver;
      myClassifier = classifier;
    }

    /// <summary>The first link of the chain, or null when no frame belongs to the async infrastructure.</summary>
    [CanBeNull]
    public AsyncInfrastructureFrame<TValue, TStackFrame> Parse([NotNull] IReadOnlyList<IStackFrame<TStackFrame>> frames)
    {
      var context = new AsyncStackParsingContext<TValue, TStackFrame>(mySession, frames, myRegistry, myActionResolver, myClassifier);
      return context.GetNextTopLevelProcessor(frames.Count - 1)?.Process(context);
    }
  }
}
