// Stand-in for the vendor platform's LogTraceCategoriesUtil: the log categories someone asked to
// trace get the trace level for a lifetime.
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Logging
{
  public static class LogTraceCategoriesUtil
  {
    public static void EnableTraceCategories(Lifetime lifetime, string[] categories)
    {
      if (categories == null || categories.Length == 0) return;
      LogManager.Instance.ApplyTransformation(lifetime, "Trace categories", config => config.WithLevelAtLeast(LoggingLevel.TRACE, categories));
    }
  }
}
