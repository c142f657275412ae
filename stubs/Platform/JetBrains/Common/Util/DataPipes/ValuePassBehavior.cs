// Stand-in for the vendor platform's ValuePassBehavior: whether a filtering data pipe passes a
// value on or waits for the next one.
namespace JetBrains.Common.Util.DataPipes
{
  public enum ValuePassBehavior
  {
    ContinueUpdate,
    PassAndContinueUpdate
  }
}
