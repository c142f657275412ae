// Stand-in for the vendor platform's ILogEventListener: receives the events of the categories
// it is attached to.
namespace JetBrains.Util
{
  public interface ILogEventListener
  {
    void OnLogEvent(LogEvent logEvent);
  }
}
