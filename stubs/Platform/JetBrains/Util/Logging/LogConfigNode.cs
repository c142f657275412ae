// Stand-in for the vendor platform's node of the log configuration: a category with its level and
// the listeners (appenders) that get its events and those of the categories below it.
using System.Collections.Immutable;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public sealed class LogConfigNode
  {
    public LogConfigNode(string category, LoggingLevel level, ImmutableArray<IConfigurableLogEventListener> hierarchyAppenders)
    {
      Category = category;
      Level = level;
      HierarchyAppenders = hierarchyAppenders.IsDefault ? ImmutableArray<IConfigurableLogEventListener>.Empty : hierarchyAppenders;
    }

    public string Category { get; }
    public LoggingLevel Level { get; }
    public ImmutableArray<IConfigurableLogEventListener> HierarchyAppenders { get; }

    public bool Covers(string category) => Category.Length == 0 || category == Category || category.StartsWith(Category + ".");

    public LogConfigNode With(ImmutableArray<IConfigurableLogEventListener>? hierarchyAppenders = null, LoggingLevel? level = null) =>
      new LogConfigNode(Category, level ?? Level, hierarchyAppenders ?? HierarchyAppenders);
  }
}
