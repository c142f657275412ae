// Stand-in for the vendor platform's ValidationResultType: what a validation rule says of a value of an event.
namespace JetBrains.UsageStatistics.FUS.EventLog.Validator
{
  public enum ValidationResultType
  {
    ACCEPTED,
    THIRD_PARTY,
    REJECTED
  }
}
