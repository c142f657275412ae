// Stand-in for the vendor platform's log configuration: the least level logged per category prefix
// (the root category, "", for every category).
using System.Collections.Generic;
using System.Collections.Immutable;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public sealed class LogConfig
  {
    public static readonly LogConfig Empty = new LogConfig(ImmutableDictionary<string, LoggingLevel>.Empty, ImmutableArray<LogConfNode>.Empty);

    private LogConfig(ImmutableDictionary<string, LoggingLevel> levels, ImmutableArray<LogConfNode> nodes)
    {
      Levels = levels;
      Nodes = nodes;
    }

    public ImmutableDictionary<string, LoggingLevel> Levels { get; }

    /// <summary>The categories that have appenders of their own.</summary>
    public ImmutableArray<LogConfNode> Nodes { get; }

    /// <summary>The appenders of all the nodes, each once.</summary>
    public IEnumerable<IConfigurableLogEventListener> HierarchyAppenders => System.Linq.Enumerable.Distinct(System.Linq.Enumerable.SelectMany(Nodes, n => n.HierarchyAppenders));

    public LogConfig WithNodes(IEnumerable<LogConfNode> nodes) => new LogConfig(Levels, nodes.ToImmutableArray());

    public LogConfig WithLevelAtLeast(LoggingLevel level, params string[] categories)
    {
      var levels = Levels;
      foreach (var category in categories)
        if (!levels.TryGetValue(category, out var current) || current < level) levels = levels.SetItem(category, level);
      return new LogConfig(levels, Nodes);
    }

    public bool IsEnabled(string category, LoggingLevel level)
    {
      foreach (var pair in Levels)
        if (level <= pair.Value && (pair.Key.Length == 0 || category == pair.Key || category.StartsWith(pair.Key + "."))) return true;
      return false;
    }

    /// <summary>The configuration of the root category, whose level applies to every category.</summary>
    public LogCategoryConfig Root => new LogCategoryConfig(Levels.TryGetValue("", out var level) ? level : LoggingLevel.OFF);

    public LogConfig WithRoot(LogCategoryConfig root) => new LogConfig(Levels.SetItem("", root.Level), Nodes);
  }
}
