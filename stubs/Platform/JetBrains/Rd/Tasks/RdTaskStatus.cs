// Stand-in for the vendor platform's RdTaskStatus.
namespace JetBrains.Rd.Tasks
{
  public enum RdTaskStatus
  {
    Success,
    Canceled,
    Faulted
  }
}
