/*
 * Holds a fixed tree of suppression check ids and two lookups built from it: leaf key to
 * SuppressIssueType, and SuppressIssueType back to its tree node, found by walking the tree.
 * Everything is static and built once, in field order, so All and IssueKeyToType must stay above
 * SuppressIssueTypeToNode, which reads both.
 */
using System.Collections.Generic;
using System.Linq;

namespace DPA.Core.Presentation.Impl.Highlightings
{
  /// <summary>
  /// The inspections by the check ids that suppress them: a node suppresses its own issue type and
  /// those below it. The memory nodes keep the keys of Inspections; the database, ASP.NET and
  /// monitoring nodes follow on.
  /// </summary>
  public static class InspectionsSuppressTree
  {
    /// <summary>
    /// The group nodes (DPA0000, DPA0001, DPA0005, DPA0010) have no entry in IssueKeyToType. Only
    /// leaves map to a type, including DPA0014, a leaf directly under the root.
    /// </summary>
    public static readonly IssueNode All = new IssueNode("DPA0000", "DPA issues",
      new IssueNode("DPA0001", "Memory allocation issues",
        new IssueNode("DPA0002", "Excessive memory allocations in SOH"),
        new IssueNode("DPA0003", "Excessive memory allocations in LOH"),
        new IssueNode("DPA0004", "Closure object allocation")),
      new IssueNode("DPA0005", "Database issues",
        new IssueNode("DPA0006", "Excessive database commands"),
        new IssueNode("DPA0007", "Excessive database records"),
        new IssueNode("DPA0008", "Excessive database connections"),
        new IssueNode("DPA0009", "Long database command execution")),
      new IssueNode("DPA0010", "ASP.NET issues",
        new IssueNode("DPA0011", "Slow controller action"),
        new IssueNode("DPA0012", "Slow page handler"),
        new IssueNode("DPA0013", "Slow view component")),
      new IssueNode("DPA0014", "Performance hotspot"));

    public static readonly Dictionary<string, SuppressIssueType> IssueKeyToType = new Dictionary<string, SuppressIssueType>
    {
      { "DPA0002", SuppressIssueType.AllocationTopSoh },
      { "DPA0003", SuppressIssueType.AllocationLoh },
      { "DPA0004", SuppressIssueType.AllocationClosure },
      { "DPA0006", SuppressIssueType.SqlCommandCount },
      { "DPA0007", SuppressIssueType.SqlRecordCount },
      { "DPA0008", SuppressIssueType.SqlConnectionCount },
      { "DPA0009", SuppressIssueType.SqlCommandDuration },
      { "DPA0011", SuppressIssueType.AspControllerActionDuration },
      { "DPA0012", SuppressIssueType.AspHandlerDuration },
      { "DPA0013", SuppressIssueType.AspViewComponentDuration },
      { "DPA0014", SuppressIssueType.MonitoringHotspot }
    };

    /// <summary>
    /// Type initialization throws if two keys map to the same SuppressIssueType (ToDictionary gets
    /// a duplicate key) or if a key has no node in All (First finds nothing). Example: DPA0007 maps
    /// to SqlRecordCount, and the walk finds node DPA0007 under DPA0005.
    /// </summary>
    public static readonly Dictionary<SuppressIssueType, IssueNode> SuppressIssueTypeToNode =
      IssueKeyToType.ToDictionary(pair => pair.Value, pair => TraverseTree(All).First(node => node.Key == pair.Key));

    /// <summary>
    /// Depth-first, parent before children: from All it yields DPA0000, DPA0001, DPA0002, DPA0003,
    /// DPA0004, DPA0005 and so on. Recursion stops at nodes built with no children, whose params
    /// array is empty.
    /// </summary>
    public static IEnumerable<IssueNode> TraverseTree(IssueNode root)
    {
      yield return root;
      foreach (var node in root.Children.SelectMany(TraverseTree))
        yield return node;
    }

    public sealed class IssueNode
    {
      public IssueNode(string key, string description, params IssueNode[] children)
      {
        Key = key;
        Description = description;
        // Keeps the given array, so a node's children are fixed at construction.
        Children = children;
      }

      public string Key { get; }
      public string Description { get; }
      public IReadOnlyList<IssueNode> Children { get; }
    }
  }
}
