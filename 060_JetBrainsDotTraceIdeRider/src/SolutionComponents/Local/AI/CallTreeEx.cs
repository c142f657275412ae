/*
 * Helpers over profiler call trees: an indented text dump, a managed-method test and a generic
 * per-key aggregation. Aggregate gives a value to the root and to each managed node, folding in
 * the node itself and every native descendant reached without crossing a managed node, so native
 * cost is charged to the nearest managed caller. AggregateOwnPayloadByFqn sums own payload per
 * method name this way, and CallGraphBuilder uses the result for its threshold.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.DotTrace.Sdk;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public static class CallTreeEx
  {
    public static string Dump(this ITreeNode root)
    {
      var sb = new StringBuilder();
      
      void DumpRecursive(ITreeNode node, string prefix)
      {
        // Two lines per node, the first with the id in hexadecimal, the second with percentage,
        // total and own payload; each level is indented two more spaces.
        sb.AppendLine($"{prefix}{node.Fqn}-{node.Fuid:X}");
        sb.AppendLine($"{prefix}{node.Percentage}-{node.TotalPayload}-{node.OwnPayload}");

        if (node.Children != null)
        {
          foreach (var child in node.Children)
          {
            DumpRecursive(child, prefix + "  ");
          }
        }
      }
      
      DumpRecursive(root, "");
      
      return sb.ToString();
    }
    
    public static bool IsManaged(this ITreeNode node)
    {
      return JetBrains.Common.Util.Metadata.FunctionUIDm.Create(node.Fuid).Type == JetBrains.Common.Util.Metadata.FunctionType.ManagedMethod;
    }

    public static Dictionary<TKey, TValue> Aggregate<TKey, TValue>(this ITreeNode callTree, Func<ITreeNode, TKey> getKey, Func<ITreeNode, TValue, TValue> agg, TValue defaultValue = default)
    {
      var result = new Dictionary<TKey, TValue>();

      // Descends only through native children and stops at a managed one, which gets its own key
      // instead. Example: managed A (own 4) with a native child N (own 3) whose native child M has
      // own 2 gives A the value 9.
      TValue AggregateNatives(ITreeNode node, TValue acc)
      {
        if (node.Children != null)
        {
          foreach (var childNode in node.Children)
          {
            if(childNode.IsManaged()) continue;
            
            acc = agg(childNode, acc);
            acc = AggregateNatives(childNode, acc); 
          }
        }
        
        return acc;
      }
      void ProcessNode(ITreeNode node, bool isRoot)
      {
        if (isRoot || node.IsManaged())
        {
          var key = getKey(node);
          // A method met again adds onto its existing value, so every call site of one name is
          // summed under a single key.
          result[key] = result.TryGetValue(key, out var existingValue) ? AggregateNatives(node, agg(node, existingValue)) : AggregateNatives(node, agg(node, defaultValue));
        }

        if (node.Children != null)
        {
          foreach (var childNode in node.Children)
          {
            // The walk goes into every child, native ones included. A native child is not keyed
            // on its own name, as it is already counted under its nearest counted ancestor.
            ProcessNode(childNode, false);
          }
        }
      }
      
      ProcessNode(callTree, true);
      
      return result;
    }
    
    public static Dictionary<string, long> AggregateOwnPayloadByFqn(this ITreeNode callTree)
    {
      return callTree.Aggregate(
              getKey: node => node.Fqn.ToString(),
              agg: (node, acc) => acc + node.OwnPayload,
              defaultValue: 0L
            );
    }
  }
}
