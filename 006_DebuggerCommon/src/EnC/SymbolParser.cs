using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.DiaSymReader;

namespace Debugger.Common.EnC
{
  /// <summary>
  /// Works out, for the methods an update did not recompile, how their sequence points' lines moved: a method whose
  /// points all moved by one delta goes into the symbol store's update, one whose points moved by different deltas is
  /// updated point by point.
  /// </summary>
  public class SymbolParser
  {
    public SymbolParser([NotNull] ISymUnmanagedReader5 reader, [NotNull] EnCDelta delta)
    {
      var recompiled = new HashSet<int>(delta.UpdatedMethods);
      var done = new HashSet<int>();
      foreach (var document in reader.GetDocuments())
      {
        var name = document.GetName();
        if (!delta.LineUpdates.TryGetValue(name, out var changes) || changes.Count == 0) continue;
        foreach (var method in reader.GetMethodsInDocument(document))
        {
          var token = method.GetToken();
          if (recompiled.Contains(token) || !done.Add(token)) continue;
          var points = method.GetSequencePoints().ToArray();
          var deltas = points.Select(x => x.IsHidden || x.Document.GetName() != name ? 0 : GetDelta(changes, x.StartLine)).ToArray();
          var moved = deltas.Where((_, i) => !points[i].IsHidden).Distinct().ToArray();
          if (moved.Length == 1 && moved[0] != 0)
            LineDeltas.Add(new SymUnmanagedLineDelta(token, moved[0]));
          else if (moved.Length > 1)
            DisjointLineDeltas[token] = deltas;
        }
      }
    }

    [NotNull] public List<SymUnmanagedLineDelta> LineDeltas { get; } = new();

    [NotNull] public Dictionary<int, int[]> DisjointLineDeltas { get; } = new();

    private static int GetDelta(IReadOnlyList<(int OldLine, int NewLine)> changes, int line)
    {
      var delta = 0;
      foreach (var change in changes.OrderBy(x => x.OldLine))
      {
        if (change.OldLine > line) break;
        delta = change.NewLine - change.OldLine;
      }
      return delta;
    }
  }
}
