using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>What a runtime's stepper knows about one step while it runs: at least the stepping thread.</summary>
  /// <typeparam name="TThread">The runtime's thread type.</typeparam>
  public abstract class StepContext<TThread> where TThread : class
  {
    protected StepContext([NotNull] TThread thread)
    {
      Thread = thread;
    }

    /// <summary>The context of the step from the position it starts at.</summary>
    protected StepContext([NotNull] TThread thread, uint methodToken, [CanBeNull] IManagedSymbolMethod method,
      SequencePointRange? sequencePointRange, uint currentIlOffset, long threadId) : this(thread)
    {
      MethodToken = methodToken;
      Method = method;
      SequencePointRange = sequencePointRange;
      CurrentIlOffset = currentIlOffset;
      ThreadId = threadId;
    }

    [NotNull] public TThread Thread { get; }

    public uint MethodToken { get; }

    /// <summary>The method of the symbols; null without symbols.</summary>
    [CanBeNull] public IManagedSymbolMethod Method { get; }

    /// <summary>The IL range of the sequence point the step starts in; null when none is known.</summary>
    public SequencePointRange? SequencePointRange { get; }

    public uint CurrentIlOffset { get; }

    public long ThreadId { get; }
  }
}
