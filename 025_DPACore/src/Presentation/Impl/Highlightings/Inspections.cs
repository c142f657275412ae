/*
 * Defines the static tree of issue inspections, keyed by codes, and a two-way map from IssueType
 * values to those codes. Lookups walk the tree depth-first and return the first node whose key
 * matches. SequencePointInfo pairs a sequence point with the document checksum recorded at the
 * start and a range marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.DocumentModel;
using JetBrains.Util.dataStructures;

namespace DPA.Core.Presentation.Impl.Highlightings
{
  public static class Inspections
  {
    /// <summary>
    /// The root is "DPA0000" with one child group "DPA0001", and that group holds three leaf
    /// inspections.
    /// </summary>
    public static Node All = new Node(
        "DPA0000", "DPA issues",
        new[]
        {
            new Node(
                "DPA0001", "Memory allocation issues",
                new[]
                {
                    new Node("DPA0002", "Excessive memory allocations in SOH"),
                    new Node("DPA0003", "Excessive memory allocations in LOH"),
                    new Node("DPA0004", "Closure object allocation"),
                })
        });

    public static IEnumerable<Node> TraverseTree([NotNull] this Node root)
      => root.TraverseTree(n => n.Children);

    public static Node MemoryInspectionsNode()
    {
      // First throws if no node carries the key, so removing "DPA0001" from the tree breaks this
      // method.
      return All.TraverseTree(n => n.Children).First(n => n.Key == "DPA0001");
    }

    /// <summary>
    /// Filled in the static constructor. Every IssueType passed to GetInspection needs an entry
    /// here and a matching node in All.
    /// </summary>
    public static BidirectionalMapOnDictionary<IssueType, string> IssueTypeToKey;

    public static Node GetInspection(IssueType issueType)
    {
      // Example: IssueType.Loh maps to "DPA0003", which resolves to the node "Excessive memory
      // allocations in LOH".
      return
          TraverseTree(All).First(n => n.Key == IssueTypeToKey.GetRightByLeft(issueType));
    }

    static Inspections()
    {
      IssueTypeToKey = new BidirectionalMapOnDictionary<IssueType, string>();
      IssueTypeToKey.Add(IssueType.Closure, "DPA0004");
      IssueTypeToKey.Add(IssueType.Loh, "DPA0003");
      IssueTypeToKey.Add(IssueType.TopSoh, "DPA0002");
    }

    public class Node
    {
      public string Key;
      public string Description;
      public List<Node> Children;

      public Node(string key, string description, IEnumerable<Node> children = null)
      {
        Key = key;
        Description = description;
        // Children is always a non-null list, so tree traversal never has to check for null.
        Children = new List<Node>();
        if (children != null)
          Children.AddRange(children);
      }
    }
  }

  public class SequencePointInfo
  {
    public SequencePointInfo(SequencePoint sequencePoint, DocumentChecksumPair initialChecksum, IRangeMarker marker)
    {
      SequencePoint = sequencePoint;
      InitialChecksum = initialChecksum;
      Marker = marker;
    }

    public SequencePoint SequencePoint { get; }

    public DocumentChecksumPair InitialChecksum { get; }

    public IRangeMarker Marker { get; }

    public override string ToString() => $"SP.Id {SequencePoint.Id}, Marker {Marker.Range}";
  }
}
