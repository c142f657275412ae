// Stand-in for the vendor platform's logging configuration: the configuration of the root
// category.
namespace JetBrains.Util.Logging
{
  public sealed class LogConfiguration
  {
    public LogConfiguration(LogCategoryConfiguration root) { Root = root; }

    public LogCategoryConfiguration Root { get; }

    public LogConfiguration WithRoot(LogCategoryConfiguration root) => new LogConfiguration(root);
  }
}
