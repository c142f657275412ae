/*
 * Captures one call-graph node as a flat record with settable properties. It holds the node's full
 * name, its inclusive and exclusive running time, execution time and memory traffic, its
 * percentage shares, its system flag and mark, and the number of edges entering and leaving it.
 * Times are converted by UnitsConverter.ToAiReadable from nanoseconds and traffic from bytes.
 * Create reads each value from the node once, so later changes to the node are not reflected in
 * the struct.
 */
using System.Linq;
using JetBrains.DotTrace.Sdk;
using JetBrains.Util.Graph;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI;

public struct GraphMethodData
{
  /// <summary>
  /// CallersCount and CalleesCount enumerate the graph's incoming and outgoing edge sequences with
  /// Count, so building one record costs time proportional to the node's fan-in plus fan-out.
  /// </summary>
  public static GraphMethodData Create(CallGraph graph, CallGraphNode node)
  {
    return new GraphMethodData
    {
      Fqn = node.Fqn.FullName,
      InclusiveRunningTime = UnitsConverter.ToAiReadable(node.RunningTotalTime, PayloadUnits.Nanoseconds),
      ExclusiveRunningTime = UnitsConverter.ToAiReadable(node.RunningOwnTime, PayloadUnits.Nanoseconds),
      RunningTimePercents = node.RunningTimePercentage,
      InclusiveExecutionTime = UnitsConverter.ToAiReadable(node.ExecutionTotalTime, PayloadUnits.Nanoseconds),
      ExclusiveExecutionTime = UnitsConverter.ToAiReadable(node.ExecutionOwnTime, PayloadUnits.Nanoseconds),
      ExecutionTimePercents = node.ExecutionTimePercentage,
      InclusiveMemoryTraffic = UnitsConverter.ToAiReadable(node.TotalTraffic, PayloadUnits.Bytes),
      ExclusiveMemoryTraffic = UnitsConverter.ToAiReadable(node.OwnTraffic, PayloadUnits.Bytes),
      MemoryTrafficPercents = node.TrafficPercentage,
      IsSystem = node.IsSystem,
      CallersCount = graph.Incoming(node).Count(),
      CalleesCount = graph.Outgoing(node).Count(),
      Mark = node.Mark
    };
  }

  public string Fqn { get; set; }
  public long InclusiveRunningTime { get; set; }
  public long ExclusiveRunningTime { get; set; }
  /// <summary>
  /// The three percentage properties copy the node's own figures without conversion, while every
  /// time and traffic property goes through the readable-units converter.
  /// </summary>
  public int RunningTimePercents { get; set; }
  public long InclusiveExecutionTime { get; set; }
  public long ExclusiveExecutionTime { get; set; }
  public int ExecutionTimePercents { get; set; }
  public long InclusiveMemoryTraffic { get; set; }
  public long ExclusiveMemoryTraffic { get; set; }
  public int MemoryTrafficPercents { get; set; }
  public bool IsSystem { get; set; }
  public int CallersCount { get; set; }
  public int CalleesCount { get; set; }
  public string Mark { get; set; }
}
