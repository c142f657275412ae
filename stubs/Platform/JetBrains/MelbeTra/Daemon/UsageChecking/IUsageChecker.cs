// Stand-in for the vendor platform's IUsageChecker: finds which declarations of the solution are used.
namespace JetBrains.MelbeTra.Daemon.UsageChecking
{
  public interface IUsageChecker
  {
  }
}
