// Stand-in for the vendor platform's log filter: asked about each log event. An event is logged
// when no filter denies it and, where filters are set, one accepts it.
namespace JetBrains.Util.Logging
{
  public interface IFilter
  {
    FilterDecision Filter(LogEvent logEvent);
  }
}
