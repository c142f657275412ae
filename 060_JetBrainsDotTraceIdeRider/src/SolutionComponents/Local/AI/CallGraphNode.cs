/*
 * Defines the call-graph model and the builder that folds a profiler call tree into it. Each node
 * carries three metric families: running time, execution time and traffic. The mapper classes
 * expose one family through shared Own, Total and Percentage properties, so
 * CallGraphBuilder.Append fills whichever family the caller's factory selects. Managed methods are
 * merged by fully qualified name through a map that outlives a single Append call, so repeated
 * calls accumulate into the same Graph. Cheap or native callees are folded into their caller's
 * InlinedNodes instead of becoming graph nodes.
 */
using System.Collections.Generic;
using JetBrains.Build.Running.Storage;
using JetBrains.DotTrace.Sdk;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public class CallGraphNode
  {
    public ulong Fuid;
    public MethodFqn Fqn;
    
    public long RunningOwnTime;
    public long RunningTotalTime;
    public int RunningTimePercentage;
    
    public long ExecutionOwnTime;
    public long ExecutionTotalTime;
    public int ExecutionTimePercentage;

    public long OwnTraffic;
    public long TotalTraffic;
    public int TrafficPercentage;

    public bool IsSystem;
    public string Mark;

    /// <summary>
    /// Callees folded into this node rather than added to the graph; CallGraphBuilder fills it and
    /// the GEXF export lists up to 20 of them.
    /// </summary>
    public List<CallGraphNode> InlinedNodes;

    public CallGraphNode(ulong fuid, MethodFqn fqn, bool isSystem)
    {
      Fuid = fuid;
      Fqn = fqn;
      IsSystem = isSystem;
      Mark = string.Empty;
      InlinedNodes = new List<CallGraphNode>();
    }
  }
  
  /// <summary>
  /// Holds one total per metric family; the edge mappers choose which one Append writes.
  /// </summary>
  public class CallGraphEdge
  {
    public long TotalRunningTime;
    public long TotalAllTime;
    public long TotalTraffic;
  }
  
  public class CallGraph : DirectedGraphWithEdges<CallGraphNode, CallGraphEdge>
  {

  }

  /// <summary>
  /// Lets the builder read and write one metric family without knowing which one; each subclass
  /// reads and writes the node's own fields.
  /// </summary>
  public abstract class NodePropertyMapper
  {
    public abstract long Own { get; set; }
    public abstract long Total { get; set; }
    public abstract int Percentage { get; set; }
  }

  public abstract class EdgePropertyMapper
  {
    public abstract long Total { get; set; }
  }
  
  /// <summary>
  /// Its static Factory matches Func&lt;CallGraphNode, NodePropertyMapper&gt;, so it can be passed
  /// to Append as a method group. Every mapper writes straight into the wrapped node, so the many
  /// short-lived mappers Append creates all change the same state.
  /// </summary>
  public class RunningTimeNodePropertyMapper : NodePropertyMapper
  {
    private readonly CallGraphNode myNode;

    public RunningTimeNodePropertyMapper(CallGraphNode node)
    {
      myNode = node;
    }

    public static NodePropertyMapper Factory(CallGraphNode node)
    {
      return new RunningTimeNodePropertyMapper(node);
    }
    
    public override long Own { get => myNode.RunningOwnTime; set => myNode.RunningOwnTime = value; }
    public override long Total { get => myNode.RunningTotalTime; set => myNode.RunningTotalTime = value; }
    public override int Percentage { get => myNode.RunningTimePercentage; set => myNode.RunningTimePercentage = value; }
  }
  
  public class RunningTimeEdgePropertyMapper : EdgePropertyMapper
  {
    private readonly CallGraphEdge myEdge;

    public RunningTimeEdgePropertyMapper(CallGraphEdge edge)
    {
      this.myEdge = edge;
    }

    public static EdgePropertyMapper Factory(CallGraphEdge edge)
    {
      return new RunningTimeEdgePropertyMapper(edge);
    }
    
    public override long Total { get => myEdge.TotalRunningTime; set => myEdge.TotalRunningTime = value; }
  }
  
  public class ExecutionTimeNodePropertyMapper : NodePropertyMapper
  {
    private readonly CallGraphNode myNode;

    public ExecutionTimeNodePropertyMapper(CallGraphNode node)
    {
      myNode = node;
    }

    public static NodePropertyMapper Factory(CallGraphNode node)
    {
      return new ExecutionTimeNodePropertyMapper(node);
    }
    
    public override long Own { get => myNode.ExecutionOwnTime; set => myNode.ExecutionOwnTime = value; }
    public override long Total { get => myNode.ExecutionTotalTime; set => myNode.ExecutionTotalTime = value; }
    public override int Percentage { get => myNode.ExecutionTimePercentage; set => myNode.ExecutionTimePercentage = value; }
  }
  
  public class ExecutionTimeEdgePropertyMapper : EdgePropertyMapper
  {
    private readonly CallGraphEdge myEdge;

    public ExecutionTimeEdgePropertyMapper(CallGraphEdge edge)
    {
      this.myEdge = edge;
    }

    public static EdgePropertyMapper Factory(CallGraphEdge edge)
    {
      return new ExecutionTimeEdgePropertyMapper(edge);
    }
    
    public override long Total { get => myEdge.TotalAllTime; set => myEdge.TotalAllTime = value; }
  }
    
  public class TrafficNodePropertyMapper : NodePropertyMapper
  {
    private readonly CallGraphNode myNode;

    public TrafficNodePropertyMapper(CallGraphNode node)
    {
      myNode = node;
    }

    public static NodePropertyMapper Factory(CallGraphNode node)
    {
      return new TrafficNodePropertyMapper(node);
    }
    
    public override long Own { get => myNode.OwnTraffic; set => myNode.OwnTraffic = value; }
    public override long Total { get => myNode.TotalTraffic; set => myNode.TotalTraffic = value; }
    public override int Percentage { get => myNode.TrafficPercentage; set => myNode.TrafficPercentage = value; }
  }
  
  public class TrafficEdgePropertyMapper : EdgePropertyMapper
  {
    private readonly CallGraphEdge myEdge;

    public TrafficEdgePropertyMapper(CallGraphEdge edge)
    {
      this.myEdge = edge;
    }

    public static EdgePropertyMapper Factory(CallGraphEdge edge)
    {
      return new TrafficEdgePropertyMapper(edge);
    }
    
    public override long Total { get => myEdge.TotalTraffic; set => myEdge.TotalTraffic = value; }
  }
  
  public class CallGraphBuilder
  {
    /// <summary>
    /// Walks the tree depth-first and returns nothing; results land in Graph. The threshold is
    /// compared against TotalPayload for children of the AllCalls node and against per-method own
    /// payload elsewhere.
    /// </summary>
    public void Append(ITreeNode root, long threshold, System.Func<CallGraphNode, NodePropertyMapper> nodePropertyMapper, System.Func<CallGraphEdge, EdgePropertyMapper> edgePropertyMapper)
    {
      // Own payload per method name over the whole tree, with native callees charged to their
      // managed caller; used below to decide which children are inlined.
      Dictionary<string, long> ownTimes = CallTreeEx.AggregateOwnPayloadByFqn(root);

      // Names of the methods on the current path from the root, used to detect recursion.
      Stack<string> fqn = new Stack<string>();
      (CallGraphNode, long) ProcesNode(ITreeNode node)
      {
        CallGraphNode currentNode;
        // A managed method already seen anywhere is reused, so all its call sites share one node.
        // Total and Percentage are added only when the same method is not already on the path,
        // because an outer call's total already contains the recursive inner one; Own is always
        // added.
        if (CallTreeEx.IsManaged(node) && myFqn2NodeMap.TryGetValue(node.Fqn.ToString(), out currentNode ))
        {
          if (!fqn.Contains(node.Fqn.ToString()))
          {
            nodePropertyMapper(currentNode).Total += node.TotalPayload;
            nodePropertyMapper(currentNode).Percentage += node.Percentage;
          }
          
          nodePropertyMapper(currentNode).Own += node.OwnPayload;
        }
        else
        {
          // A recursive occurrence gets a total of 0 for the same reason. Native nodes never enter
          // the map, so each native occurrence gets a fresh node.
          var totalPayload = fqn.Contains(node.Fqn.ToString()) ? 0U : node.TotalPayload;
          currentNode = new CallGraphNode(node.Fuid, node.Fqn, node.IsSystem);
          nodePropertyMapper(currentNode).Own = node.OwnPayload;
          nodePropertyMapper(currentNode).Total = totalPayload;
          nodePropertyMapper(currentNode).Percentage = node.Percentage;

          if(CallTreeEx.IsManaged(node))
            myFqn2NodeMap[node.Fqn.ToString()] = currentNode;
        }

        fqn.Push(node.Fqn.ToString());
        
        if (node.Children != null)
        {
          // The list grows while it is walked, because an inlined child's children are appended
          // and Count is read on each pass. Those grandchildren are then judged against this same
          // parent, and any that are not inlined become direct graph children of currentNode.
          var queue = new List<ITreeNode>(node.Children);
          for (var i = 0; i < queue.Count; i++)
          {
            var childNode = queue[i];

            // Under the AllCalls node, a child is inlined when its TotalPayload is below
            // threshold. Elsewhere it is inlined when it is not managed, or when its method's
            // aggregated own payload is below threshold. Example: with threshold 100, a method
            // whose own payload totals 40 across the tree is inlined wherever it is called.
            if ((JetBrains.Common.Util.Metadata.FunctionUIDm.Create(node.Fuid) == JetBrains.Common.Util.Metadata.FunctionUIDm.AllCalls && childNode.TotalPayload < threshold)
                || (JetBrains.Common.Util.Metadata.FunctionUIDm.Create(node.Fuid) != JetBrains.Common.Util.Metadata.FunctionUIDm.AllCalls && !childNode.IsManaged())
                || (JetBrains.Common.Util.Metadata.FunctionUIDm.Create(node.Fuid) != JetBrains.Common.Util.Metadata.FunctionUIDm.AllCalls && ownTimes.TryGetValue(childNode.Fqn.ToString(), out var ownTime) && ownTime < threshold))
            {
              var inlinedNode = new CallGraphNode(childNode.Fuid, childNode.Fqn, childNode.IsSystem);
              nodePropertyMapper(inlinedNode).Own = childNode.OwnPayload;
              nodePropertyMapper(inlinedNode).Total = childNode.TotalPayload;
              nodePropertyMapper(inlinedNode).Percentage = childNode.Percentage;

              currentNode.InlinedNodes.Add(inlinedNode);

              if (childNode.Children != null) queue.AddRange(childNode.Children);
              
              // Only native inlined children add their own payload to the parent (parent own 10
              // plus native child own 5 gives 15); managed inlined children keep theirs in
              // InlinedNodes only.
              if (!childNode.IsManaged())
              {
                nodePropertyMapper(currentNode).Own += childNode.OwnPayload;
              }
              
              continue;
            }
            
            // The returned total is the child tree node's TotalPayload, not the recursion-adjusted
            // value. Repeated calls between the same pair of nodes add onto one edge instead of
            // creating a second one.
            var (childCallGraphNode, childTotalPayload) = ProcesNode(childNode);
            var edgeData = Graph.TryGetEdgeData(currentNode, childCallGraphNode);
            if (edgeData != null)
            {
              edgePropertyMapper(edgeData).Total += childTotalPayload;
            }
            else
            {
              var edge = new CallGraphEdge();
              edgePropertyMapper(edge).Total = childTotalPayload;
              Graph.AddDependency(currentNode, childCallGraphNode, edge);
            }
          }
        }
        
        // Must mirror the Push above so the stack keeps matching the current path.
        fqn.Pop();

        return (currentNode, node.TotalPayload);
      }

      var (rootNode, _) = ProcesNode(root);
      // The root is walked only to attach its children; it is then dropped from Graph.Nodes, so
      // the exporters, which iterate Graph.Nodes, skip it.
      Graph.Nodes.Remove(rootNode);
    }

    public CallGraph Graph { get; } = new CallGraph();

    /// <summary>
    /// Maps a fully qualified name to the node of a managed method; it lives as long as the builder
    /// and spans every Append call.
    /// </summary>
    private Dictionary<string, CallGraphNode> myFqn2NodeMap = new Dictionary<string, CallGraphNode>();
  }
}
