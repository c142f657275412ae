// Stand-in for the vendor platform's IConfigurableLogEventListener: a listener (an appender) that
// the log configuration attaches to its categories.
namespace JetBrains.Util.Logging
{
  public interface IConfigurableLogEventListener : ILogEventListener
  {
  }
}
