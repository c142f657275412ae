using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  /// <summary>
  /// Maps protocol ext listener <see cref="RName"/> locations to a string form.
  /// </summary>
  public static class ProtocolExtTreeLocations
  {
    /// <summary>
    /// The name of the solution model ext tree root node.
    /// </summary>
    public const string SolutionModelName = "SolutionModel";

    /// <summary>
    /// The name of the map node holding the per-solution trees.
    /// </summary>
    public const string SolutionsMapName = "solutions";

    /// <summary>
    /// Converts a location name to its string representation.
    /// </summary>
    /// <param name="name">The name to convert.</param>
    /// <returns>The string representation of the location.</returns>
    [NotNull]
    public static string ToLocation([NotNull] RName name)
    {
      // Collect the entries in leaf-to-root order.
      var entries = new List<(string, string)>();
      // Walks from the leaf up to, but not including, RName.Empty, so a null or empty name yields
      // an empty list.
      for (RName current = name; current != null && current != RName.Empty; current = current.Parent)
      {
        entries.Add((current.Separator, current.LocalName));
      }

      if (entries.Count == 0)
        return "";

      // Ignore one element on top, that is the root = "";
      entries.RemoveAt(entries.Count - 1);

      // A name that is only the root has nothing left after the root is dropped.
      if (entries.Count == 0)
        return "";

      // First node hanged from the root ignore namespace of its name.
      var last = entries.Count - 1;
      // Blanking this separator keeps the result from starting with one.
      entries[last] = ("", entries[last].Item2);

      // Indexed entries ("[...]") and "$" entries are dropped along with their separators. With
      // '.' separators, root → SolutionModel → solutions → [k] → items gives
      // "SolutionModel.solutions.items".
      entries.RemoveAll(p => p.Item2.StartsWith("[", StringComparison.Ordinal) || p.Item2 == "$");

      var builder = new StringBuilder();
      // Entries are stored leaf-first, so reading them backwards builds the location root-first.
      for (int i = entries.Count - 1; i >= 0; i--)
      {
        builder.Append(entries[i].Item1);
        builder.Append(entries[i].Item2);
      }

      return builder.ToString();
    }

    /// <summary>
    /// Tries to recover the solution id embedded in a location by scanning its
    /// ancestors.
    /// </summary>
    /// <param name="name">The location to scan.</param>
    /// <returns>The solution id, or <c>null</c> if not present.</returns>
    [CanBeNull]
    public static string TryGetSolutionId([NotNull] RName name)
    {
      // The nearest ancestor that matches wins. Because the depth is fixed, at most one node in a
      // chain can match.
      for (RName current = name; current != null && current != RName.Empty; current = current.Parent)
      {
        var id = AsSolutionId(current);
        if (id != null)
          return id;
      }

      return null;
    }

    /// <summary>
    /// Matches only a node whose chain is name → "solutions" → "SolutionModel" → root →
    /// RName.Empty, and returns that node's own local name.
    /// </summary>
    [CanBeNull]
    private static string AsSolutionId(RName name)
    {
      // A solution id node sits under the solutions map of the solution model.
      var map = name.Parent;
      if (map == null) return null;
      var solutionModel = map.Parent;
      if (solutionModel == null) return null;
      var root = solutionModel.Parent;
      if (root == null) return null;
      if (root.Parent != RName.Empty) return null;
      if (map.LocalName != SolutionsMapName) return null;
      if (solutionModel.LocalName != SolutionModelName) return null;

      return name.LocalName;
    }
  }
}
