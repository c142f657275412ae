/*
 * Computes which call-stack frame indexes to hide so that async and task-scheduling infrastructure
 * collapses out of the displayed stack. The frames are parsed into a chain of async infrastructure
 * entries, and a FilterVisitor walks that chain. Each visitor records the first entry's index as
 * its start and a boundary index as its end; reading its Result hides every index from the start
 * down to, but not including, the end. Nested continuations are unwrapped recursively by fresh
 * visitors that share one HiddenFramesBuilder and index set. Finally, frames just below the first
 * physical frame that belong to threading code are hidden as well.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Filtering;
using Mono.Debugging.Win32.Frames;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Win32.Filtering;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
internal sealed class AsyncFramesFilterer : IFrameFilterer<ICorFrame>
{
  private readonly IAsyncFramesClassifier myFramesClassifier;
  private readonly AsyncStackParser<ICorValue, ICorFrame> myAsyncStackParser;

  public AsyncFramesFilterer(
    [NotNull] IAsyncFramesClassifier asyncFramesClassifier,
    [NotNull] AsyncStackParser<ICorValue, ICorFrame> asyncStackParser)
  {
    myFramesClassifier = asyncFramesClassifier;
    myAsyncStackParser = asyncStackParser;
  }

  [NotNull]
  public IEnumerable<int> Filter(ICallStack<ICorFrame> callStack)
  {
    var frames = callStack.Frames;
    // An empty stack, or one with no recognizable async infrastructure, hides nothing.
    if (frames.IsEmpty())
      return Array.Empty<int>();

    var topEntry = myAsyncStackParser.Parse(frames);
    if (topEntry == null)
      return Array.Empty<int>();

    var hiddenFrameIndexes = new HashSet<int>();
    var hiddenFrameBuilder = new HiddenFramesBuilder(hiddenFrameIndexes);
    var filterResult = Unwrap(entry: topEntry, hiddenFrames: hiddenFrameBuilder);

    // FirstPhysicalFrame is the first non-null anchor met by the outermost walk; when no visited
    // entry carried a frame index, only the hides from nested walks are returned.
    var firstPhysicalFrame = filterResult.FirstPhysicalFrame;
    if (firstPhysicalFrame == null)
      return hiddenFrameIndexes;

    // Worked case: first physical frame 5, frames 6 and 7 absorbable, frame 8 not; the loop stops
    // at 8, the last hidden index is 7, and HideDownTo(7, 5) adds 7 and 6. If frame 6 is not
    // absorbable, the last index is 5 and nothing is added.
    var firstHiddenFrameIndex = firstPhysicalFrame.Value.Index + 1;
    int index = firstHiddenFrameIndex;
    for (; index <= callStack.Frames.Count - 1; index++)
    {
      var frame = callStack.Frames[index];
      if (!CanBeAbsorbedByRootRegion(frame))
        break;
    }
    var lastHiddenFrameIndex = index - 1;

    hiddenFrameBuilder.HideDownTo(fromInclusive: new FrameAnchor(lastHiddenFrameIndex), toExclusive: firstPhysicalFrame.Value);

    return hiddenFrameIndexes;
  }

  [NotNull]
  private FilterWalkResult Unwrap([CanBeNull] AsyncInfrastructureFrame<ICorValue, ICorFrame> entry,
                                  [NotNull] HiddenFramesBuilder hiddenFrames)
  {
    var visitor = new FilterVisitor(filterer: this, hiddenFrames: hiddenFrames);
    entry?.Visit(visitor);
    return visitor.Result;
  }

  /// <summary>
  /// A frame can be absorbed when its namespace is a framework threading namespace, or when the
  /// classifier reports its method's owner type as a task scheduler inheritor; frames with no
  /// method can pass only the namespace test.
  /// </summary>
  private bool CanBeAbsorbedByRootRegion([NotNull] IStackFrame<ICorFrame> frame) =>
    myFramesClassifier.IsFrameworkThreadingNamespace(frame.Properties.Identity.NamespaceName)
    || frame.PhysicalAdapter.Method?.OwnerType is { } ownerType && myFramesClassifier.IsTaskSchedulerInheritor(ownerType);

  /// <summary>
  /// Bottom is -1, so using it as the exclusive end hides every index down to and including 0.
  /// </summary>
  private readonly record struct FrameAnchor(int Index)
  {
    public static readonly FrameAnchor Bottom = new FrameAnchor(Index: -1);

    /// <summary>
    /// Returns null when the entry is null or has no frame index.
    /// </summary>
    public static FrameAnchor? From([CanBeNull] AsyncInfrastructureFrame<ICorValue, ICorFrame> entry)
    {
      return entry?.FrameIndex is { } index
        ? new FrameAnchor(index)
        : null;
    }
  }

  private sealed record FilterWalkResult(FrameAnchor? FirstPhysicalFrame);

  private sealed class FilterVisitor : AsyncInfrastructureFrameVisitor<ICorValue, ICorFrame>
  {
    private readonly AsyncFramesFilterer myFilterer;
    private readonly HiddenFramesBuilder myHiddenFrames;

    /// <summary>
    /// myStart is the first non-null anchor among the entries this visitor sees; myEnd is the
    /// exclusive lower bound, which starts at Bottom and is overwritten by whichever unwrapping
    /// visit runs.
    /// </summary>
    private FrameAnchor? myStart;
    private FrameAnchor myEnd;

    public FilterVisitor(
      [NotNull] AsyncFramesFilterer filterer,
      [NotNull] HiddenFramesBuilder hiddenFrames)
    {
      myFilterer = filterer;
      myHiddenFrames = hiddenFrames;
      myEnd = FrameAnchor.Bottom;
    }

    [NotNull]
    public FilterWalkResult Result
    {
      // Reading Result performs the hide, so read it only after the visit has finished; a repeated
      // read adds the same indexes again, which the set absorbs.
      get
      {
        myHiddenFrames.HideDownTo(fromInclusive: myStart, toExclusive: myEnd);
        return new FilterWalkResult(FirstPhysicalFrame: myStart);
      }
    }

    protected override void DefaultVisit(AsyncInfrastructureFrame<ICorValue, ICorFrame> frame)
    {
      UpdateStart(frame);
      base.DefaultVisit(frame);
    }

    public override void Visit(ExecuteWithThreadLocalFrame<ICorValue, ICorFrame> frame)
    {
      UpdateStart(frame);
      // A task action target opens a nested chain, which a separate visitor unwraps into the
      // shared builder; this visitor's region then ends at the action frame.
      if (frame.Target is TaskActionTarget<ICorValue, ICorFrame> taskActionTarget)
      {
        myFilterer.Unwrap(taskActionTarget.Next, myHiddenFrames);
        myEnd = GetTaskActionBoundary(taskActionTarget);
      }
      else
      {
        // Other targets continue the same walk, so start and end stay with this visitor.
        Visit(frame.Next);
      }
    }

    public override void Visit(ActionContinuationFrame<ICorValue, ICorFrame> frame)
    {
      UpdateStart(frame);
      myFilterer.Unwrap(frame.Next, myHiddenFrames);
      myEnd = GetActionContinuationBoundary(frame);
    }

    public override void Visit(StateMachineMoveNextFrame<ICorValue, ICorFrame> frame)
    {
      UpdateStart(frame);
      // A non-completing state machine opens a nested region, and its end falls back from the
      // entry's own index to the nested walk's first physical frame, then to Bottom. A completing
      // one is walked through as part of the current region.
      if (!frame.IsCompleting)
      {
        var firstPhysicalFrame = myFilterer.Unwrap(frame.Next, myHiddenFrames).FirstPhysicalFrame;
        myEnd = FrameAnchor.From(frame) ?? firstPhysicalFrame ?? FrameAnchor.Bottom;
      }
      else
      {
        Visit(frame.Next);
      }
    }

    private void UpdateStart(AsyncInfrastructureFrame<ICorValue, ICorFrame> frame)
    {
      myStart ??= FrameAnchor.From(frame);
    }

    private static FrameAnchor GetTaskActionBoundary([NotNull] TaskActionTarget<ICorValue, ICorFrame> target)
    {
      // The unwrapped action frame takes precedence over the raw action frame when both exist.
      var actionFrame = target.UnwrappedActionFrame ?? target.ActionFrame;
      return new FrameAnchor(actionFrame.Index);
    }

    private static FrameAnchor GetActionContinuationBoundary([NotNull] ActionContinuationFrame<ICorValue, ICorFrame> entry)
    {
      var actionFrame = entry.UnwrappedActionFrame ?? entry.ActionFrame;
      return new FrameAnchor(actionFrame.Index);
    }
  }

  private sealed class HiddenFramesBuilder
  {
    private readonly ISet<int> myHiddenFrameIndexes;

    public HiddenFramesBuilder([NotNull] ISet<int> hiddenFrameIndexes)
    {
      myHiddenFrameIndexes = hiddenFrameIndexes;
    }

    public void HideDownTo(FrameAnchor? fromInclusive, FrameAnchor toExclusive)
    {
      if (fromInclusive == null)
        return;

      HideDownTo(fromInclusive.Value, toExclusive);
    }

    public void HideDownTo(FrameAnchor fromInclusive, FrameAnchor toExclusive)
    {
      // Counts down while above toExclusive, so when the start is at or below the end, nothing is
      // added.
      for (var index = fromInclusive.Index; index > toExclusive.Index; index--)
      {
        myHiddenFrameIndexes.Add(index);
      }
    }
  }
}
