/*
 * Builds a tree of call-tree node records, one level at a time, from the profiler's tree nodes.
 * Create copies a node's id, name parts, converted payloads with a readable unit label, percentage
 * and flags. It attaches a children array the caller has already built, so trees are assembled
 * from the leaves upward. HasChildren says whether the node has children at all, and
 * HasChildrenLoaded says whether its Children collection is non-null.
 */
using JetBrains.DotTrace.Sdk;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI;

public struct MethodData
{
  public static MethodData Create(ITreeNode node, MethodData[] children)
  {
    var originalFqn = node.Fqn;
    // The check matches any node whose namespace is that exact text, and every such node gets all
    // three name parts from MethodFqn.SyntheticRoot.
    if (originalFqn.Namespace == "All Calls") // remove fake root name
      originalFqn = MethodFqn.SyntheticRoot;
    return new MethodData
    {
      NodeId = node.Id,
      Fqn = new FullQualifiedName(originalFqn.Namespace, originalFqn.TypeName, originalFqn.MethodName),
      TotalPayload = UnitsConverter.ToAiReadable(node.TotalPayload, node.PayloadUnits),
      OwnPayload = UnitsConverter.ToAiReadable(node.OwnPayload, node.PayloadUnits),
      PayloadUnits = UnitsConverter.ToAiReadable(node.PayloadUnits),
      Percents = node.Percentage,
      IsSystem = node.IsSystem,
      IsRecursiveFolded = node.IsRecursiveFolded,
      HasChildren = node.HasChildren,
      HasChildrenLoaded = node.Children != null,
      Children = children
    };
  }

  public struct FullQualifiedName
  {
    public FullQualifiedName(string ns, string className, string methodName)
    {
      Namespace = ns;
      ClassName = className;
      MethodName = methodName;
    }

    public string Namespace { get; }
    public string ClassName { get; }
    public string MethodName { get; }
  }

  public FullQualifiedName Fqn { get; set; }
  public ulong NodeId { get; set; }
  public long TotalPayload { get; set; }
  public long OwnPayload { get; set; }
  public string PayloadUnits { get; set; }
  public int Percents { get; set; }
  public bool IsSystem { get; set; }
  public bool IsRecursiveFolded { get; set; }
  public bool HasChildren { get; set; }
  public bool HasChildrenLoaded { get; set; }
  /// <summary>
  /// Stored exactly as passed to Create, independently of HasChildren and HasChildrenLoaded.
  /// </summary>
  public MethodData[] Children { get; set; }
}
