// Stand-in for the vendor platform's LogConfNode: a category of the log configuration and the
// appenders that get its events (and those of the categories below it).
using System.Collections.Immutable;

namespace JetBrains.Util.Logging
{
  public sealed class LogConfNode
  {
    public LogConfNode(string category, ImmutableArray<IConfigurableLogEventListener> hierarchyAppenders)
    {
      Category = category;
      HierarchyAppenders = hierarchyAppenders;
    }

    public string Category { get; }
    public ImmutableArray<IConfigurableLogEventListener> HierarchyAppenders { get; }

    public LogConfNode With(ImmutableArray<IConfigurableLogEventListener> hierarchyAppenders) => new LogConfNode(Category, hierarchyAppenders);

    /// <summary>Whether the node's appenders get the events of the category.</summary>
    public bool Covers(string category) =>
      Category.Length == 0 || category == Category || category.StartsWith(Category + ".", System.StringComparison.Ordinal);
  }
}
