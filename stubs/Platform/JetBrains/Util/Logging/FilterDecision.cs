// Stand-in for the vendor platform's FilterDecision: what a log filter says about an event.
namespace JetBrains.Util.Logging
{
  public enum FilterDecision
  {
    Neutral,
    Accept,
    Deny,
    /// <summary>Denies the event to this and every later filter and listener.</summary>
    DenyAll
  }
}
