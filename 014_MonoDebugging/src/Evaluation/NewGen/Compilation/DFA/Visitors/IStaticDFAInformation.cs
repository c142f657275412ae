/*
 * Declares the read-only results of a static data-flow pass. Most entries concern loops, either as
 * per-loop records or as span collections to gray out for continue, break, return and other cases,
 * keyed or listed by integer loop ids. It also carries one predicted statement to highlight.
 */
using System.Collections.Generic;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic;

namespace Mono.Debugging.Evaluation.NewGen.Compilation.DFA.Visitors;

public interface IStaticDFAInformation
{
  public enum LoopType
  {
    WithPredCondition,
    Others
  }

  /// <summary>
  /// The line and column pair gives a source position associated with the loop's condition.
  /// </summary>
  public record StaticLoopInformation(
    int LoopNodeId,
    LoopType LoopType,
    int LineRightToCondition,
    int ColumnRightToCondition,
    bool IgnoreFirstBeforeIterationCall,
    bool IsLoopWithPostConditionWithStartLoopCall,
    bool isOnlyFirstIterationTrackableLoop
  );

  /// <summary>
  /// Bundles the spans to gray out for a break with a flag for marking the loop as ended before
  /// interpretation.
  /// </summary>
  public record GrayOutDueToBreakInfo(
    IReadOnlyCollection<DFAGraySpanInfo> GraySpanInfos,
    bool NeedToMarkLoopAsEndedBeforeInterp
  );

  public IReadOnlyList<StaticLoopInformation> LoopsWeStayIn { get; }
  public IReadOnlyDictionary<int, IReadOnlyCollection<DFAGraySpanInfo>> LoopIdToGrayOutInfoDueToGoToNextIteration { get; }
  public IReadOnlyDictionary<int, GrayOutDueToBreakInfo> LoopIdToGrayOutInfoDueToLoopBreak { get; }
  public IReadOnlyList<int> LoopIdsWeGrayOutDueToReturn { get; }
  public IReadOnlyList<DFAGraySpanInfo> OtherGrayOutInfos { get; }
  public DFAPredictedStatementInfo HighlightPredictedExecutionStatement { get; }
}
