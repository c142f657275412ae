// Stand-in for the vendor platform's ILogger: the platform's name for a logging category.
using JetBrains.Diagnostics;

namespace JetBrains.Util
{
  public interface ILogger : ILog
  {
  }
}
