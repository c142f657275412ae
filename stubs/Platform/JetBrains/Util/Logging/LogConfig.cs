// Stand-in for the vendor platform's log configuration: the least level logged per category prefix
// (the root category, "", for every category), and the nodes whose listeners get their events.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public sealed class LogConfig
  {
    public static readonly LogConfig Empty = new LogConfig(ImmutableDictionary<string, LoggingLevel>.Empty, ImmutableArray<LogConfigNode>.Empty);

    private LogConfig(ImmutableDictionary<string, LoggingLevel> levels, ImmutableArray<LogConfigNode> nodes)
    {
      Levels = levels;
      Nodes = nodes;
    }

    public ImmutableDictionary<string, LoggingLevel> Levels { get; }

    /// <summary>The nodes whose listeners get the events of their categories.</summary>
    public ImmutableArray<LogConfigNode> Nodes { get; }

    /// <summary>The listeners of all the nodes.</summary>
    public IEnumerable<IConfigurableLogEventListener> HierarchyAppenders => Nodes.SelectMany(node => node.HierarchyAppenders).Distinct();

    public LogConfig WithNodes(ImmutableArray<LogConfigNode> nodes) => new LogConfig(Levels, nodes);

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
