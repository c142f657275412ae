/*
 * Orders nodes so that for each added edge from → to, from appears before to. It works by
 * repeatedly taking nodes that have no remaining incoming edges. Nodes and edges are matched with
 * the supplied equality comparer.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public class TopologicalSortGraph<T>(IEqualityComparer<T> comparer)
{
    private Dictionary<T, int> InDegree { get; } = new(comparer);
    private Dictionary<T, HashSet<T>> Dependencies { get; } = new(comparer);

    public void AddNode(T node)
    {
        if (InDegree.TryAdd(node, 0))
        {
            Dependencies.Add(node, new HashSet<T>(comparer));
        }
    }

    public void AddDependency(T from, T to)
    {
        AddNode(from);
        AddNode(to);

        // A repeated edge is ignored, so in-degree counts distinct incoming edges.
        if (Dependencies[from].Add(to))
        {
            InDegree[to]++;
        }
    }

    public IReadOnlyCollection<T> GetTopologicalSort()
    {
        List<T> order = [];
        var queue = new Queue<T>(InDegree.Where(x => x.Value == 0).Select(x => x.Key));
        while (queue.Count > 0)
        {
            var node = queue.Dequeue();
            order.Add(node);
            
            var dependencies = Dependencies[node];
            foreach (var dependency in dependencies)
            {
                InDegree[dependency]--;
                if (InDegree[dependency] == 0)
                {
                    queue.Enqueue(dependency);
                }
            }
        }
        
        // Example: edges A→B, A→C and C→B give in-degrees A 0, B 2, C 1; A goes first, C drops to
        // 0 and follows, then B, giving A, C, B. Nodes on a cycle never reach 0 and are left out.
        return order;
    }
}
